using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Zero.Core.Model;
using Zero.Core.Services;
using Zero.WebHelper;
using Zero.WebHelper.ViewModels;
using System.Data;
using Unity;

namespace QuadaVan.Report
{
    public partial class IMR : BasePage
    {
        protected ICommonInformation commonInformation = null;
        protected IAccountBookService accountBookService = null;
        protected ICurrencyService currencyService = null;
        protected IReportService reportService = null;
        protected IAccountService accountService = null;
        protected ISystemProfileService systemProfileService = null;

        protected IMReportModel Model = new IMReportModel();

        protected void Page_Load(object sender, EventArgs e)
        {
            commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            accountBookService = Helper.getContainer().Resolve<AccountBookService>();
            currencyService = Helper.getContainer().Resolve<CurrencyService>();
            reportService = Helper.getContainer().Resolve<ReportService>();
            accountService = Helper.getContainer().Resolve<AccountService>();
            systemProfileService = Helper.getContainer().Resolve<SystemProfileService>();

            long IDAB = commonInformation.GetSessionIDAB();

            Model.CompanyName = accountBookService.GetAccountBookByIDAB(IDAB).Name;
            Model.Title = Resources.Report.IMR;
            Model.Cur = currencyService.GetSystemCurrency(IDAB).Cur;
            Model.DateFrom = RequestQueryStringHelper.GetDateTime("DateFrom", DateTime.Now);
            Model.DateTo = RequestQueryStringHelper.GetDateTime("DateTo", DateTime.Now);
            Model.location = RequestQueryStringHelper.GetString("location", "");
            Model.category = RequestQueryStringHelper.GetString("category", "");
            Model.invFrom = RequestQueryStringHelper.GetString("InvFrom", "");
            Model.invTo = RequestQueryStringHelper.GetString("InvTo", "");
            IMReport report = reportService.GetIMR(IDAB, Model.DateFrom, Model.DateTo, Model.invFrom, Model.invTo, Model.category, Model.location);

            Model.data = CalIMR(report);
            Model.dtLocation = report.location;
            Model.dtCategory = report.category;

        }

        public List<IMRItem> CalIMR(IMReport report)
        {
            List<IMRItem> list = new List<IMRItem>();

            foreach (DataRow cInvDR in report.inventory.Rows)
            {
                IMRItem item = new IMRItem();
                decimal inQt = 0;
                decimal inAmount = 0;
                decimal outQt = 0;
                decimal outAmount = 0;
                decimal inPrice = 0;
                decimal outPrice = 0;
                decimal difQt = 0;
                decimal difAmout = 0;
                decimal difPrice = 0; 

                foreach (DataRow tBillEntryInvDR in report.tBillEntryInv.Rows)
                {
                    if (tBillEntryInvDR["fidinv"].ToString() == cInvDR["fidinv"].ToString())
                    {
                        foreach (DataRow cLocationDR in report.location.Rows)
                        {
                            if (cInvDR["fidlocation"].ToString() == cLocationDR["fidlocation"].ToString())
                            {
                                item.location = cLocationDR["fname"].ToString();
                            }
                        }
                        foreach (DataRow cCategoryDR in report.category.Rows)
                        {
                            if (cInvDR["fidcategory"].ToString() == cCategoryDR["fidcategory"].ToString())
                            {
                                item.category = cCategoryDR["fname"].ToString();
                            }
                        }

                        if (tBillEntryInvDR["fbilltype"].ToString() == "inv" || tBillEntryInvDR["fbilltype"].ToString() == "pay")
                        {
                            outQt += Convert.ToDecimal(tBillEntryInvDR["fqty"]);
                            outAmount += Convert.ToDecimal(tBillEntryInvDR["fcuramount"]);
                        }
                        else if (tBillEntryInvDR["fbilltype"].ToString() == "pur" || tBillEntryInvDR["fbilltype"].ToString() == "recpt")
                        {
                            inQt += Convert.ToDecimal(tBillEntryInvDR["fqty"]);
                            inAmount += Convert.ToDecimal(tBillEntryInvDR["fcuramount"]);
                        }
                    }
                }

                inPrice = inQt == 0 ? 0 : inAmount / inQt;
                outPrice = outQt == 0 ? 0 : outAmount / outQt;
                difQt = inQt - outQt;
                difAmout = inAmount - outAmount;
                difPrice = difQt == 0 ? 0 : difAmout / difQt;

                item.inPrice = inPrice;
                item.inQt = inQt;
                item.inAmount = inAmount;
                item.outPrice = outPrice;
                item.outQt = outQt;
                item.outAmount = outAmount;
                item.difPrice = difPrice;
                item.difQt = difQt;
                item.difAmout = difAmout;

                item.itemCode = cInvDR["fno"].ToString();
                item.itemDesc = cInvDR["fname"].ToString();
                item.itemUnit = cInvDR["funit"].ToString();

                list.Add(item);
            }
            return list;
        }
    }
}
