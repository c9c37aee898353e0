using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using Zero.Core.Infrastructure;
using Zero.Core.Model;
using Zero.DatabaseProvider;
using Zero.WebHelper.ViewModels;
using Zero.WebHelper;
using Zero.Core.Services;
using Unity;
using System.Text;

namespace QuadaVan.Report
{
    public class BLExport_P : BasePage
    {
        protected ICommonInformation commonInformation;
        protected IAccountBookService accountBookService;
        protected ICurrencyService currencyService;
        protected IReportService reportService;
        protected IAccountService accountService;
        protected ISystemProfileService systemProfileService;
        protected ReportModel Model = new ReportModel();

        protected void Page_Load(object sender, EventArgs e)
        {
            commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            accountBookService = Helper.getContainer().Resolve<AccountBookService>();
            currencyService = Helper.getContainer().Resolve<CurrencyService>();
            reportService = Helper.getContainer().Resolve<ReportService>();
            accountService = Helper.getContainer().Resolve<AccountService>();
            systemProfileService = Helper.getContainer().Resolve<SystemProfileService>();

            commonInformation.CheckAccess("Bal", "View");
            long IDAB = commonInformation.GetSessionIDAB();
            var builder = new StringBuilder();
            var model = new ReportModel();
           
            DateTime dateFrom;
            model.CompanyName = accountBookService.GetAccountBookByIDAB(IDAB).Name;
            model.Date = RequestQueryStringHelper.GetDateTime("Date", DateTime.Now);
            model.Cur = currencyService.GetSystemCurrency(IDAB).Cur;
            model.list = GetBL(reportService.GetBL(IDAB, model.Date), model.Date, out dateFrom);


            builder.Append(accountBookService.GetAccountBookByIDAB(IDAB).Name);
            builder.Append("\n");
            builder.Append(Resources.Report.BankBalAsat + " " + model.Date.ToShortDateString());
            builder.Append("\n");
            builder.AppendFormat("{0},{1},,{2}\n", Resources.Report.ItemCodes_Desc, Resources.Report.ThisYear + " (" + model.Cur + ")", Resources.Report.LastYear + " (" + model.Cur + ")");
            foreach (var bLEntry in model.list)
            {
                if (bLEntry.RowType == ReportRowType.Nature)
                {
                    builder.AppendFormat("{0}\n", bLEntry.Title.Replace("&nbsp;", " "));
                }
                else if (bLEntry.RowType == ReportRowType.NoNature)
                {
                    builder.AppendFormat("{0},,,\n", bLEntry.Title.Replace("&nbsp;", " "));
                }
                else if (bLEntry.RowType == ReportRowType.NatureTotal)
                {
                    builder.AppendFormat("{0},{1},,{2}\n", bLEntry.Title.Replace("&nbsp;", " "), Math.Round(bLEntry.CurAmount1, 2), Math.Round(bLEntry.CurAmount2, 2));
                }
                else if (bLEntry.RowType == ReportRowType.NoNatureTotal)
                {
                    builder.AppendFormat("{0},{1},,{2}\n", bLEntry.Title.Replace("&nbsp;", " "), Math.Round(bLEntry.CurAmount1, 2), Math.Round(bLEntry.CurAmount2, 2));
                }
                else if (bLEntry.RowType == ReportRowType.BlankRow)
                {
                    builder.Append("\n");
                }
                else if (bLEntry.RowType == ReportRowType.DataRow)
                {
                    builder.AppendFormat("{0},{1},,{2}\n", Helper.CsvField(bLEntry.Title.Replace("&nbsp;", " ")), Math.Round(bLEntry.CurAmount1, 2), Math.Round(bLEntry.CurAmount2, 2));
                }
            }

            Helper.ExportFile(Encoding.UTF8.GetBytes(builder.ToString()), "application/CSV", "Bank Balances.csv");
        }

        private List<BLEntry> GetBL(List<ReportAccount> lists, DateTime date, out DateTime dateFrom)
        {
            var list = new List<BLEntry>();
            BLEntry objSummary = null;

            objSummary = new BLEntry();
            objSummary.Title = Resources.Report.PersonalStDetails;
            objSummary.RowType = ReportRowType.Nature;
            list.Add(objSummary);

            var ns = lists.Where(c => c.NONature == AccountNature.Inventory ||
                                      c.NONature == AccountNature.AccountsReceivable ||
                                      c.NONature == AccountNature.Cash ||
                                      c.NONature == AccountNature.Bank ||
                                      c.NONature == AccountNature.TaxReceivable ||
                                      c.NONature == AccountNature.CurrentAssets);

            if (ns.Count() > 0)
            {
                var data = lists.Where(c => c.NONature == AccountNature.CurrentAssets).OrderBy(c => c.NO);
                if (data.Count() > 0)
                {
                    foreach (var bd in data)
                    {
                        var model = bd;
                        objSummary = new BLEntry();
                        objSummary.AccountNO = model.NO;
                        objSummary.Title = model.NO + "&nbsp;" + model.Name;
                        objSummary.RowType = ReportRowType.DataRow;
                        objSummary.CurAmount1 = model.CurAmount1;
                        objSummary.CurAmount2 = model.CurAmount2;

                        list.Add(objSummary);
                    }

                    objSummary = new BLEntry();
                    objSummary.Title = Resources.Report.SubTotal;
                    objSummary.RowType = ReportRowType.NoNatureTotal;
                    objSummary.CurAmount1 = data.Sum(c => c.CurAmount1);
                    objSummary.CurAmount2 = data.Sum(c => c.CurAmount2);

                    list.Add(objSummary);

                    list.Add(new BLEntry() { RowType = ReportRowType.BlankRow });
                }

                data = lists.Where(c => c.NONature == AccountNature.Cash).OrderBy(c => c.NO);
                if (data.Count() > 0)
                {
                    foreach (var bd in data)
                    {
                        var model = bd;
                        objSummary = new BLEntry();
                        objSummary.AccountNO = model.NO;
                        objSummary.Title = model.NO + "&nbsp;" + model.Name;
                        objSummary.RowType = ReportRowType.DataRow;
                        objSummary.CurAmount1 = model.CurAmount1;
                        objSummary.CurAmount2 = model.CurAmount2;

                        list.Add(objSummary);
                    }

                    objSummary = new BLEntry();
                    objSummary.Title = Resources.Report.SubTotal;
                    objSummary.RowType = ReportRowType.NoNatureTotal;
                    objSummary.CurAmount1 = data.Sum(c => c.CurAmount1);
                    objSummary.CurAmount2 = data.Sum(c => c.CurAmount2);

                    list.Add(objSummary);

                    list.Add(new BLEntry() { RowType = ReportRowType.BlankRow });
                }
                data = lists.Where(c => c.NONature == AccountNature.Bank).OrderBy(c => c.NO);
                if (data.Count() > 0)
                {
                    foreach (var bd in data)
                    {
                        var model = bd;
                        objSummary = new BLEntry();
                        objSummary.AccountNO = model.NO;
                        objSummary.Title = model.NO + "&nbsp;" + model.Name;
                        objSummary.RowType = ReportRowType.DataRow;
                        objSummary.CurAmount1 = model.CurAmount1;
                        objSummary.CurAmount2 = model.CurAmount2;

                        list.Add(objSummary);
                    }

                    objSummary = new BLEntry();
                    objSummary.Title = Resources.Report.SubTotal;
                    objSummary.RowType = ReportRowType.NoNatureTotal;
                    objSummary.CurAmount1 = data.Sum(c => c.CurAmount1);
                    objSummary.CurAmount2 = data.Sum(c => c.CurAmount2);

                    list.Add(objSummary);

                    list.Add(new BLEntry() { RowType = ReportRowType.BlankRow });
                }
                data = lists.Where(c => c.NONature == AccountNature.AccountsReceivable).OrderBy(c => c.NO);
                if (data.Count() > 0)
                {
                    foreach (var bd in data)
                    {
                        var model = bd;
                        objSummary = new BLEntry();
                        objSummary.AccountNO = model.NO;
                        objSummary.Title = model.NO + "&nbsp;" + model.Name;
                        objSummary.RowType = ReportRowType.DataRow;
                        objSummary.CurAmount1 = model.CurAmount1;
                        objSummary.CurAmount2 = model.CurAmount2;

                        list.Add(objSummary);
                    }

                    objSummary = new BLEntry();
                    objSummary.Title = Resources.Report.SubTotal;
                    objSummary.RowType = ReportRowType.NoNatureTotal;
                    objSummary.CurAmount1 = data.Sum(c => c.CurAmount1);
                    objSummary.CurAmount2 = data.Sum(c => c.CurAmount2);

                    list.Add(objSummary);

                    list.Add(new BLEntry() { RowType = ReportRowType.BlankRow });
                }
                //存货
                data = lists.Where(c => c.NONature == AccountNature.Inventory).OrderBy(c => c.NO);
                if (data.Count() > 0)
                {
                    foreach (var bd in data)
                    {
                        var model = bd;
                        objSummary = new BLEntry();
                        objSummary.AccountNO = model.NO;
                        objSummary.Title = model.NO + "&nbsp;" + model.Name;
                        objSummary.RowType = ReportRowType.DataRow;
                        objSummary.CurAmount1 = model.CurAmount1;
                        objSummary.CurAmount2 = model.CurAmount2;

                        list.Add(objSummary);
                    }

                    objSummary = new BLEntry();
                    objSummary.Title = Resources.Report.SubTotal;
                    objSummary.RowType = ReportRowType.NoNatureTotal;
                    objSummary.CurAmount1 = data.Sum(c => c.CurAmount1);
                    objSummary.CurAmount2 = data.Sum(c => c.CurAmount2);

                    list.Add(objSummary);

                    list.Add(new BLEntry() { RowType = ReportRowType.BlankRow });
                }
                //应收
                data = lists.Where(c => c.NONature == AccountNature.TaxReceivable).OrderBy(c => c.NO);
                if (data.Count() > 0)
                {
                    foreach (var bd in data)
                    {
                        var model = bd;
                        objSummary = new BLEntry();
                        objSummary.AccountNO = model.NO;
                        objSummary.Title = model.NO + "&nbsp;" + model.Name;
                        objSummary.RowType = ReportRowType.DataRow;
                        objSummary.CurAmount1 = model.CurAmount1;
                        objSummary.CurAmount2 = model.CurAmount2;

                        list.Add(objSummary);
                    }

                    objSummary = new BLEntry();
                    objSummary.Title = Resources.Report.SubTotal;
                    objSummary.RowType = ReportRowType.NoNatureTotal;
                    objSummary.CurAmount1 = data.Sum(c => c.CurAmount1);
                    objSummary.CurAmount2 = data.Sum(c => c.CurAmount2);

                    list.Add(objSummary);
                    list.Add(new BLEntry() { RowType = ReportRowType.BlankRow });
                }

                objSummary = new BLEntry();
                objSummary.Title = Resources.Report.PersonalStTotal;
                objSummary.RowType = ReportRowType.NatureTotal;
                objSummary.CurAmount1 = ns.Sum(c => c.CurAmount1);
                objSummary.CurAmount2 = ns.Sum(c => c.CurAmount2);

                list.Add(objSummary);

                list.Add(new BLEntry() { RowType = ReportRowType.BlankRow });
            }

            //计算开始日期
            long IDAB = commonInformation.GetSessionIDAB();
            int startMonth = systemProfileService.GetStartMonth(IDAB);
            int startDay = systemProfileService.GetStartDay(IDAB);
            int year = date.Year;

            //归属年度起始月份大于当前日期,则归属年度开始年度-1
            if (date < new DateTime(date.Year, startMonth, startDay))
            {
                year = date.Year - 1;
            }
            var start1 = new DateTime(year, startMonth, startDay);

            dateFrom = start1;
            return list;
        }
    }
}
