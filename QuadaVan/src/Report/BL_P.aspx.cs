using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Collections.Generic;
using Zero.Core;
using Zero.Core.Services;
using Zero.Core.Model;
using Zero.Core.Infrastructure;
using Zero.DatabaseProvider;
using Zero.WebHelper;
using Zero.WebHelper.ViewModels;
using Unity;
using Resources;

namespace QuadaVan.Report
{
    public partial class BL_P : BasePage
    {
        protected Zero.WebHelper.ViewModels.ReportModel Model = new Zero.WebHelper.ViewModels.ReportModel();
        protected ICommonInformation commonInformation;
        protected IAccountBookService accountBookService;
        protected ICurrencyService currencyService;
        protected IReportService reportService;
        protected IAccountService accountService;
        protected ISystemProfileService systemProfileService;

        protected void Page_Load(object sender, EventArgs e)
        {
            this.commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            this.accountBookService = Helper.getContainer().Resolve<AccountBookService>();
            this.currencyService = Helper.getContainer().Resolve<CurrencyService>();
            this.reportService = Helper.getContainer().Resolve<ReportService>();
            this.accountService = Helper.getContainer().Resolve<AccountService>();
            this.systemProfileService = Helper.getContainer().Resolve<SystemProfileService>();

            commonInformation.CheckAccess("Bal", "View");
            long IDAB = commonInformation.GetSessionIDAB();
            this.Model = new Zero.WebHelper.ViewModels.ReportModel();
            DateTime dFrom = new DateTime();

            this.Model.CompanyName = accountBookService.GetAccountBookByIDAB(IDAB).Name;
            this.Model.Date = RequestQueryStringHelper.GetDateTime("Date",DateTime.Now);
            this.Model.Cur = currencyService.GetSystemCurrency(IDAB).Cur;
            this.Model.list = GetBL(reportService.GetBL(IDAB, this.Model.Date), this.Model.Date, out dFrom);
            this.Model.DateFrom = dFrom;
        }

        private List<BLEntry> GetBL(List<ReportAccount> lists, DateTime date, out DateTime dateFrom)
        {
            decimal amountFrom = 0;
            decimal amountTo = 0;
            List<BLEntry> list = new List<BLEntry>();
            BLEntry entry = null;

            entry = new BLEntry();
            entry.Title = Resources.Report.PersonalStDetails;
            entry.RowType = ReportRowType.Nature;
            list.Add(entry);

            #region 1

            var tmpLists1 = lists.Where(c => c.NONature == AccountNature.Inventory || c.NONature == AccountNature.AccountsReceivable || c.NONature == AccountNature.Cash || c.NONature == AccountNature.Bank || c.NONature == AccountNature.TaxReceivable || c.NONature == AccountNature.CurrentAssets);

            if (tmpLists1.Count() > 0)
            {
                //流动资产
                var tmp = lists.Where(c => c.NONature == AccountNature.CurrentAssets).OrderBy(c=>c.NO);
                if (tmp.Count() > 0)
                {
                    foreach (ReportAccount t in tmp)
                    {
                        entry = new BLEntry();
                        entry.AccountNO = t.NO;
                        entry.Title = t.NO + "&nbsp;" + t.Name;
                        entry.RowType = ReportRowType.DataRow;
                        entry.CurAmount1 = t.CurAmount1;
                        entry.CurAmount2 = t.CurAmount2;
                        list.Add(entry);
                    }
                    entry = new BLEntry();
                    entry.Title = Resources.Report.SubTotal;
                    entry.RowType = ReportRowType.NoNatureTotal;
                    entry.CurAmount1 = tmp.Sum(c => c.CurAmount1);
                    entry.CurAmount2 = tmp.Sum(c => c.CurAmount2);
                    list.Add(entry);
                    list.Add(new BLEntry() { RowType = ReportRowType.BlankRow });
                }
                //现金
                tmp = lists.Where(c => c.NONature == AccountNature.Cash).OrderBy(c => c.NO);
                if (tmp.Count() > 0)
                {
                    foreach (ReportAccount t in tmp)
                    {
                        entry = new BLEntry();
                        entry.AccountNO = t.NO;
                        entry.Title = t.NO + "&nbsp;" + t.Name;
                        entry.RowType = ReportRowType.DataRow;
                        entry.CurAmount1 = t.CurAmount1;
                        entry.CurAmount2 = t.CurAmount2;
                        list.Add(entry);
                    }
                    entry = new BLEntry();
                    entry.Title = Resources.Report.SubTotal;
                    entry.RowType = ReportRowType.NoNatureTotal;
                    entry.CurAmount1 = tmp.Sum(c => c.CurAmount1);
                    entry.CurAmount2 = tmp.Sum(c => c.CurAmount2);
                    list.Add(entry);
                    list.Add(new BLEntry() { RowType = ReportRowType.BlankRow });
                }
                //银行存款
                tmp = lists.Where(c => c.NONature == AccountNature.Bank).OrderBy(c => c.NO);
                if (tmp.Count() > 0)
                {
                    foreach (ReportAccount t in tmp)
                    {
                        entry = new BLEntry();
                        entry.AccountNO = t.NO;
                        entry.Title = t.NO + "&nbsp;" + t.Name;
                        entry.RowType = ReportRowType.DataRow;
                        entry.CurAmount1 = t.CurAmount1;
                        entry.CurAmount2 = t.CurAmount2;
                        list.Add(entry);
                    }
                    entry = new BLEntry();
                    entry.Title = Resources.Report.SubTotal;
                    entry.RowType = ReportRowType.NoNatureTotal;
                    entry.CurAmount1 = tmp.Sum(c => c.CurAmount1);
                    entry.CurAmount2 = tmp.Sum(c => c.CurAmount2);
                    list.Add(entry);
                    list.Add(new BLEntry() { RowType = ReportRowType.BlankRow });
                }
                //应收账款
                tmp = lists.Where(c => c.NONature == AccountNature.AccountsReceivable).OrderBy(c => c.NO);
                if (tmp.Count() > 0)
                {
                    foreach (ReportAccount t in tmp)
                    {
                        entry = new BLEntry();
                        entry.AccountNO = t.NO;
                        entry.Title = t.NO + "&nbsp;" + t.Name;
                        entry.RowType = ReportRowType.DataRow;
                        entry.CurAmount1 = t.CurAmount1;
                        entry.CurAmount2 = t.CurAmount2;
                        list.Add(entry);
                    }
                    entry = new BLEntry();
                    entry.Title = Resources.Report.SubTotal;
                    entry.RowType = ReportRowType.NoNatureTotal;
                    entry.CurAmount1 = tmp.Sum(c => c.CurAmount1);
                    entry.CurAmount2 = tmp.Sum(c => c.CurAmount2);
                    list.Add(entry);
                    list.Add(new BLEntry() { RowType = ReportRowType.BlankRow });
                }
                //存货
                tmp = lists.Where(c => c.NONature == AccountNature.Inventory).OrderBy(c => c.NO);
                if (tmp.Count() > 0)
                {
                    foreach (ReportAccount t in tmp)
                    {
                        entry = new BLEntry();
                        entry.AccountNO = t.NO;
                        entry.Title = t.NO + "&nbsp;" + t.Name;
                        entry.RowType = ReportRowType.DataRow;
                        entry.CurAmount1 = t.CurAmount1;
                        entry.CurAmount2 = t.CurAmount2;
                        list.Add(entry);
                    }
                    entry = new BLEntry();
                    entry.Title = Resources.Report.SubTotal;
                    entry.RowType = ReportRowType.NoNatureTotal;
                    entry.CurAmount1 = tmp.Sum(c => c.CurAmount1);
                    entry.CurAmount2 = tmp.Sum(c => c.CurAmount2);
                    list.Add(entry);
                    list.Add(new BLEntry() { RowType = ReportRowType.BlankRow });
                }
                //应收税款
                tmp = lists.Where(c => c.NONature == AccountNature.TaxReceivable).OrderBy(c => c.NO);
                if (tmp.Count() > 0)
                {
                    foreach (ReportAccount t in tmp)
                    {
                        entry = new BLEntry();
                        entry.AccountNO = t.NO;
                        entry.Title = t.NO + "&nbsp;" + t.Name;
                        entry.RowType = ReportRowType.DataRow;
                        entry.CurAmount1 = t.CurAmount1;
                        entry.CurAmount2 = t.CurAmount2;
                        list.Add(entry);
                    }
                    entry = new BLEntry();
                    entry.Title = Resources.Report.SubTotal;
                    entry.RowType = ReportRowType.NoNatureTotal;
                    entry.CurAmount1 = tmp.Sum(c => c.CurAmount1);
                    entry.CurAmount2 = tmp.Sum(c => c.CurAmount2);
                    list.Add(entry);
                    list.Add(new BLEntry() { RowType = ReportRowType.BlankRow });
                }

                //合内项目总计
                entry = new BLEntry();
                entry.Title = Resources.Report.PersonalStTotal;
                entry.RowType = ReportRowType.NatureTotal;
                entry.CurAmount1 = tmpLists1.Sum(c => c.CurAmount1);
                entry.CurAmount2 = tmpLists1.Sum(c => c.CurAmount2);
                amountFrom += entry.CurAmount1;
                amountTo += entry.CurAmount2;
                list.Add(entry);
                list.Add(new BLEntry() { RowType = ReportRowType.BlankRow });
            }

            #endregion

            #region 日期范围

            long dt = commonInformation.GetSessionIDAB();
            var month = systemProfileService.GetStartMonth(dt);
            var day = systemProfileService.GetStartDay(dt);
            var year = systemProfileService.GetStartYear(dt);
            var currYearFrom = date.Year;
            if (date < new DateTime(date.Year, month, day))
            {
                currYearFrom = date.Year - 1;
            }
            var f = new DateTime(1900, 1, 1);
            var u = new DateTime(currYearFrom, month, day);
            u = u.AddDays(-1);
            var uto = new DateTime(currYearFrom, month, day);
            var to = date;
            dateFrom = uto;

            #endregion

            return list;
        }
    }
}
