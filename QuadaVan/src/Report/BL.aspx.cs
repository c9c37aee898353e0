using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Zero.WebHelper;
using Zero.WebHelper.ViewModels;
using Resources;
using Zero.Core.Services;
using Zero.Core.Infrastructure;
using Zero.Core.Model;
using Unity;

namespace QuadaVan.Report
{

    public class BL : BasePage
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
            long abid = commonInformation.GetSessionIDAB();

            Model = new ReportModel();
            DateTime dateFrom = new DateTime();

            Model.CompanyName = accountBookService.GetAccountBookByIDAB(abid).Name;
            Model.Date = RequestQueryStringHelper.GetDateTime("Date", DateTime.Now);
            Model.Cur = currencyService.GetSystemCurrency(abid).Cur;
            Model.list = GetBL(reportService.GetBL(abid ,Model.Date), Model.Date,out dateFrom);
            Model.DateFrom = dateFrom;
        }

        private List<BLEntry> GetBL(List<ReportAccount> lists,DateTime date,out DateTime dateFrom)
        {
            decimal total1 = new decimal(0);
            decimal total2 = new decimal(0);
            List<BLEntry> list = new List<BLEntry>();
            BLEntry r = null;
            //non current assests

            r = new BLEntry();
            r.Title = Resources.Report.NonCurrentAssets;
            r.RowType = ReportRowType.Nature;
            list.Add(r);

            var temp = from c in lists
                       where c.NONature == AccountNature.FixedAssets || c.NONature == AccountNature.NonCurrentAssets
                                || c.NONature == AccountNature.AccumulatedDepreciation
                       select c;
            //fixed,non current assets
            if (temp.Count() > 0)
            {
                var rs = from c in lists
                         where c.NONature == AccountNature.NonCurrentAssets
                         orderby c.NO
                         select c;
                if (rs.Count() > 0)
                {
                    foreach (var db in rs)
                    {
                        ReportAccount dbe = db;

                        r = new BLEntry();
                        r.Title = dbe.NO + "&nbsp;" + dbe.Name;
                        r.AccountNO = dbe.NO;
                        r.RowType = ReportRowType.DataRow;
                        r.CurAmount1 = dbe.CurAmount1;
                        r.CurAmount2 = dbe.CurAmount2;
                        list.Add(r);
                    }

                    r = new BLEntry();
                    r.Title = Resources.Report.SubTotal;
                    r.RowType = ReportRowType.NoNatureTotal;
                    r.CurAmount1 = rs.Sum(c=>c.CurAmount1);
                    r.CurAmount2 = rs.Sum(c => c.CurAmount2);
                    list.Add(r);

                    list.Add(new BLEntry() { RowType = ReportRowType.BlankRow });
                }

                rs = from c in lists
                     where c.NONature == AccountNature.FixedAssets
                     orderby c.NO
                     select c;
                if (rs.Count() > 0)
                {
                    foreach (var db in rs)
                    {
                        ReportAccount dbe = db;

                        r = new BLEntry();
                        r.Title = dbe.NO + "&nbsp;" + dbe.Name;
                        r.AccountNO = dbe.NO;
                        r.RowType = ReportRowType.DataRow;
                        r.CurAmount1 = dbe.CurAmount1;
                        r.CurAmount2 = dbe.CurAmount2;
                        list.Add(r);
                    }

                    r = new BLEntry();
                    r.Title = Resources.Report.SubTotal;
                    r.RowType = ReportRowType.NoNatureTotal;
                    r.CurAmount1 = rs.Sum(c => c.CurAmount1);
                    r.CurAmount2 = rs.Sum(c => c.CurAmount2);
                    list.Add(r);

                    list.Add(new BLEntry() { RowType = ReportRowType.BlankRow });
                }

                rs = from c in lists
                     where  c.NONature == AccountNature.AccumulatedDepreciation
                     orderby c.NO
                     select c;
                if (rs.Count() > 0)
                {
                    foreach (var db in rs)
                    {
                        ReportAccount dbe = db;

                        r = new BLEntry();
                        r.AccountNO = dbe.NO;
                        r.Title = dbe.NO + "&nbsp;" + dbe.Name;
                        r.RowType = ReportRowType.DataRow;
                        r.CurAmount1 = dbe.CurAmount1;
                        r.CurAmount2 = dbe.CurAmount2;
                        list.Add(r);
                    }

                    r = new BLEntry();
                    r.Title = Resources.Report.SubTotal;
                    r.RowType = ReportRowType.NoNatureTotal;
                    r.CurAmount1 = rs.Sum(c => c.CurAmount1);
                    r.CurAmount2 = rs.Sum(c => c.CurAmount2);
                    list.Add(r);

                    list.Add(new BLEntry() { RowType = ReportRowType.BlankRow });
                }

                r = new BLEntry();
                r.Title = Resources.Report.NonCurrenctAssetsTotal;
                r.RowType = ReportRowType.NatureTotal;
                r.CurAmount1 = temp.Sum(c => c.CurAmount1);
                r.CurAmount2 = temp.Sum(c => c.CurAmount2);
                total1 += r.CurAmount1;
                total2 += r.CurAmount2;
                list.Add(r);
                list.Add(new BLEntry() { RowType = ReportRowType.BlankRow });

            }

            //current assets
            r = new BLEntry();
            r.Title = Resources.Report.CurrentAssets;
            r.RowType = ReportRowType.Nature;
            list.Add(r);

            temp = from c in lists
                   where c.NONature == AccountNature.Inventory || c.NONature == AccountNature.AccountsReceivable
                       || c.NONature == AccountNature.Cash || c.NONature == AccountNature.TaxReceivable
                       || c.NONature == AccountNature.CurrentAssets
                   select c;
            if (temp.Count() > 0)
            {
                var rs = from c in lists
                         where c.NONature == AccountNature.CurrentAssets
                         orderby c.NO
                         select c;
                if (rs.Count() > 0)
                {
                    foreach (var db in rs)
                    {
                        ReportAccount dbe = db;

                        r = new BLEntry();
                        r.AccountNO = dbe.NO;
                        r.Title = dbe.NO + "&nbsp;" + dbe.Name;
                        r.RowType = ReportRowType.DataRow;
                        r.CurAmount1 = dbe.CurAmount1;
                        r.CurAmount2 = dbe.CurAmount2;
                        list.Add(r);
                    }

                    r = new BLEntry();
                    r.Title = Resources.Report.SubTotal;
                    r.RowType = ReportRowType.NoNatureTotal;
                    r.CurAmount1 = rs.Sum(c => c.CurAmount1);
                    r.CurAmount2 = rs.Sum(c => c.CurAmount2);
                    list.Add(r);

                    list.Add(new BLEntry() { RowType = ReportRowType.BlankRow });
                }

                rs = from c in lists
                     where c.NONature == AccountNature.Cash
                     orderby c.NO
                     select c;
                if (rs.Count() > 0)
                {
                    foreach (var db in rs)
                    {
                        ReportAccount dbe = db;

                        r = new BLEntry();
                        r.AccountNO = dbe.NO;
                        r.Title = dbe.NO + "&nbsp;" + dbe.Name;
                        r.RowType = ReportRowType.DataRow;
                        r.CurAmount1 = dbe.CurAmount1;
                        r.CurAmount2 = dbe.CurAmount2;
                        list.Add(r);
                    }

                    r = new BLEntry();
                    r.Title = Resources.Report.SubTotal;
                    r.RowType = ReportRowType.NoNatureTotal;
                    r.CurAmount1 = rs.Sum(c => c.CurAmount1);
                    r.CurAmount2 = rs.Sum(c => c.CurAmount2);
                    list.Add(r);

                    list.Add(new BLEntry() { RowType = ReportRowType.BlankRow });
                }

                rs = from c in lists
                     where c.NONature == AccountNature.AccountsReceivable
                     orderby c.NO
                     select c;
                if (rs.Count() > 0)
                {
                    foreach (var db in rs)
                    {
                        ReportAccount dbe = db;

                        r = new BLEntry();
                        r.AccountNO = dbe.NO;
                        r.Title = dbe.NO + "&nbsp;" + dbe.Name;
                        r.RowType = ReportRowType.DataRow;
                        r.CurAmount1 = dbe.CurAmount1;
                        r.CurAmount2 = dbe.CurAmount2;
                        list.Add(r);
                    }

                    r = new BLEntry();
                    r.Title = Resources.Report.SubTotal;
                    r.RowType = ReportRowType.NoNatureTotal;
                    r.CurAmount1 = rs.Sum(c => c.CurAmount1);
                    r.CurAmount2 = rs.Sum(c => c.CurAmount2);
                    list.Add(r);

                    list.Add(new BLEntry() { RowType = ReportRowType.BlankRow });
                }

                rs = from c in lists
                     where c.NONature == AccountNature.Inventory
                     orderby c.NO
                     select c;
                if (rs.Count() > 0)
                {
                    foreach (var db in rs)
                    {
                        ReportAccount dbe = db;

                        r = new BLEntry();
                        r.AccountNO = dbe.NO;
                        r.Title = dbe.NO + "&nbsp;" + dbe.Name;
                        r.RowType = ReportRowType.DataRow;
                        r.CurAmount1 = dbe.CurAmount1;
                        r.CurAmount2 = dbe.CurAmount2;
                        list.Add(r);
                    }

                    r = new BLEntry();
                    r.Title = Resources.Report.SubTotal;
                    r.RowType = ReportRowType.NoNatureTotal;
                    r.CurAmount1 = rs.Sum(c => c.CurAmount1);
                    r.CurAmount2 = rs.Sum(c => c.CurAmount2);
                    list.Add(r);

                    list.Add(new BLEntry() { RowType = ReportRowType.BlankRow });
                }

                rs = from c in lists
                       where c.NONature == AccountNature.TaxReceivable
                     orderby c.NO
                     select c;
                if (rs.Count() > 0)
                {
                    foreach (var db in rs)
                    {
                        ReportAccount dbe = db;

                        r = new BLEntry();
                        r.AccountNO = dbe.NO;
                        r.Title = dbe.NO + "&nbsp;" + dbe.Name;
                        r.RowType = ReportRowType.DataRow;
                        r.CurAmount1 = dbe.CurAmount1;
                        r.CurAmount2 = dbe.CurAmount2;
                        list.Add(r);
                    }

                    r = new BLEntry();
                    r.Title = Resources.Report.SubTotal;
                    r.RowType = ReportRowType.NoNatureTotal;
                    r.CurAmount1 = rs.Sum(c => c.CurAmount1);
                    r.CurAmount2 = rs.Sum(c => c.CurAmount2);
                    list.Add(r);

                    list.Add(new BLEntry() { RowType = ReportRowType.BlankRow });
                }

                r = new BLEntry();
                r.Title = Resources.Report.CurrentAssetsTotal;
                r.RowType = ReportRowType.NatureTotal;
                r.CurAmount1 = temp.Sum(c => c.CurAmount1);
                r.CurAmount2 = temp.Sum(c => c.CurAmount2);
                total1 += r.CurAmount1;
                total2 += r.CurAmount2;
                list.Add(r);
                list.Add(new BLEntry() { RowType = ReportRowType.BlankRow });
            }

            //current liebilities
            r = new BLEntry();
            r.Title = Resources.Report.CurrentLiabilities;
            r.RowType = ReportRowType.Nature;
            list.Add(r);

            temp = from c in lists
                   where c.NONature == AccountNature.AccountsPayable || c.NONature == AccountNature.AccruedExpenses
                       || c.NONature == AccountNature.CurrentLiabilities || c.NONature == AccountNature.TaxPayable
                   select c;
            if (temp.Count() > 0)
            {
                var rs = from c in lists
                         where c.NONature == AccountNature.CurrentLiabilities
                         orderby c.NO
                         select c;
                if (rs.Count() > 0)
                {
                    foreach (var db in rs)
                    {
                        ReportAccount dbe = db;

                        r = new BLEntry();
                        r.AccountNO = db.NO;
                        r.Title = dbe.NO + "&nbsp;" + dbe.Name;
                        r.RowType = ReportRowType.DataRow;
                        r.CurAmount1 = dbe.CurAmount1;
                        r.CurAmount2 = dbe.CurAmount2;
                        r.CurAmount1 = -r.CurAmount1;
                        r.CurAmount2 = -r.CurAmount2;
                        list.Add(r);
                    }

                    r = new BLEntry();
                    r.Title = Resources.Report.SubTotal;
                    r.RowType = ReportRowType.NoNatureTotal;
                    r.CurAmount1 = rs.Sum(c => c.CurAmount1);
                    r.CurAmount2 = rs.Sum(c => c.CurAmount2);
                    r.CurAmount1 = -r.CurAmount1;
                    r.CurAmount2 = -r.CurAmount2;
                    list.Add(r);

                    list.Add(new BLEntry() { RowType = ReportRowType.BlankRow });
                }

                rs = from c in lists
                     where c.NONature == AccountNature.AccountsPayable
                     orderby c.NO
                     select c;
                if (rs.Count() > 0)
                {
                    foreach (var db in rs)
                    {
                        ReportAccount dbe = db;

                        r = new BLEntry();
                        r.AccountNO = db.NO;
                        r.Title = dbe.NO + "&nbsp;" + dbe.Name;
                        r.RowType = ReportRowType.DataRow;
                        r.CurAmount1 = dbe.CurAmount1;
                        r.CurAmount2 = dbe.CurAmount2;
                        r.CurAmount1 = -r.CurAmount1;
                        r.CurAmount2 = -r.CurAmount2;
                        list.Add(r);
                    }

                    r = new BLEntry();
                    r.Title = Resources.Report.SubTotal;
                    r.RowType = ReportRowType.NoNatureTotal;
                    r.CurAmount1 = rs.Sum(c => c.CurAmount1);
                    r.CurAmount2 = rs.Sum(c => c.CurAmount2);
                    r.CurAmount1 = -r.CurAmount1;
                    r.CurAmount2 = -r.CurAmount2;
                    list.Add(r);

                    list.Add(new BLEntry() { RowType = ReportRowType.BlankRow });
                }

                rs = from c in lists
                     where c.NONature == AccountNature.AccruedExpenses
                     orderby c.NO
                     select c;
                if (rs.Count() > 0)
                {
                    foreach (var db in rs)
                    {
                        ReportAccount dbe = db;

                        r = new BLEntry();
                        r.AccountNO = db.NO;
                        r.Title = dbe.NO + "&nbsp;" + dbe.Name;
                        r.RowType = ReportRowType.DataRow;
                        r.CurAmount1 = dbe.CurAmount1;
                        r.CurAmount2 = dbe.CurAmount2;
                        r.CurAmount1 = -r.CurAmount1;
                        r.CurAmount2 = -r.CurAmount2;
                        list.Add(r);
                    }

                    r = new BLEntry();
                    r.Title = Resources.Report.SubTotal;
                    r.RowType = ReportRowType.NoNatureTotal;
                    r.CurAmount1 = rs.Sum(c => c.CurAmount1);
                    r.CurAmount2 = rs.Sum(c => c.CurAmount2);
                    r.CurAmount1 = -r.CurAmount1;
                    r.CurAmount2 = -r.CurAmount2;
                    list.Add(r);

                    list.Add(new BLEntry() { RowType = ReportRowType.BlankRow });
                }

                rs = from c in lists
                     where c.NONature == AccountNature.TaxPayable
                     orderby c.NO
                     select c;
                if (rs.Count() > 0)
                {
                    foreach (var db in rs)
                    {
                        ReportAccount dbe = db;

                        r = new BLEntry();
                        r.AccountNO = db.NO;
                        r.Title = dbe.NO + "&nbsp;" + dbe.Name;
                        r.RowType = ReportRowType.DataRow;
                        r.CurAmount1 = dbe.CurAmount1;
                        r.CurAmount2 = dbe.CurAmount2;
                        r.CurAmount1 = -r.CurAmount1;
                        r.CurAmount2 = -r.CurAmount2;
                        list.Add(r);
                    }

                    r = new BLEntry();
                    r.Title = Resources.Report.SubTotal;
                    r.RowType = ReportRowType.NoNatureTotal;
                    r.CurAmount1 = rs.Sum(c => c.CurAmount1);
                    r.CurAmount2 = rs.Sum(c => c.CurAmount2);
                    r.CurAmount1 = -r.CurAmount1;
                    r.CurAmount2 = -r.CurAmount2;
                    list.Add(r);

                    list.Add(new BLEntry() { RowType = ReportRowType.BlankRow });
                }

                r = new BLEntry();
                r.Title = Resources.Report.CurrentLiabilitiesTotal;
                r.RowType = ReportRowType.NatureTotal;
                r.CurAmount1 = temp.Sum(c => c.CurAmount1);
                r.CurAmount2 = temp.Sum(c => c.CurAmount2);
                total1 += r.CurAmount1;
                total2 += r.CurAmount2;
                r.CurAmount1 = -r.CurAmount1;
                r.CurAmount2 = -r.CurAmount2;
                list.Add(r);
                list.Add(new BLEntry() { RowType = ReportRowType.BlankRow });
            }


            r = new BLEntry();
            r.Title = Resources.Report.NetCurrAssetsLiaTotal;
            r.RowType = ReportRowType.NatureTotal;
            r.CurAmount1 = total1;
            r.CurAmount2 = total2;
            list.Add(r);
            list.Add(new BLEntry() { RowType = ReportRowType.BlankRow });

            //non-current liebilities

            r = new BLEntry();
            r.Title = Resources.Report.NonCurrentLiabilities;
            r.RowType = ReportRowType.Nature;
            list.Add(r);

            temp = from c in lists
                   where c.NONature == AccountNature.NonCurrentLiabilities
                   select c;
            if (temp.Count() > 0)
            {
                var rs = from c in lists
                         where c.NONature == AccountNature.NonCurrentLiabilities
                         orderby c.NO
                         select c;
                if (rs.Count() > 0)
                {
                    foreach (var db in rs)
                    {
                        ReportAccount dbe = db;

                        r = new BLEntry();
                        r.AccountNO = db.NO;
                        r.Title = dbe.NO + "&nbsp;" + dbe.Name;
                        r.RowType = ReportRowType.DataRow;
                        r.CurAmount1 = dbe.CurAmount1;
                        r.CurAmount2 = dbe.CurAmount2;
                        r.CurAmount1 = -r.CurAmount1;
                        r.CurAmount2 = -r.CurAmount2;
                        list.Add(r);
                    }

                    r = new BLEntry();
                    r.Title = Resources.Report.SubTotal;
                    r.RowType = ReportRowType.NoNatureTotal;
                    r.CurAmount1 = rs.Sum(c => c.CurAmount1);
                    r.CurAmount2 = rs.Sum(c => c.CurAmount2);
                    r.CurAmount1 = -r.CurAmount1;
                    r.CurAmount2 = -r.CurAmount2;
                    list.Add(r);

                    list.Add(new BLEntry() { RowType = ReportRowType.BlankRow });
                }

                r = new BLEntry();
                r.Title = Resources.Report.NonCurrentLiabilitiesTotal;
                r.RowType = ReportRowType.NatureTotal;
                r.CurAmount1 = temp.Sum(c => c.CurAmount1);
                r.CurAmount2 = temp.Sum(c => c.CurAmount2);
                total1 += r.CurAmount1;
                total2 += r.CurAmount2;
                r.CurAmount1 = -r.CurAmount1;
                r.CurAmount2 = -r.CurAmount2;
                list.Add(r);
                list.Add(new BLEntry() { RowType = ReportRowType.BlankRow });

            }

            r = new BLEntry();
            r.Title = Resources.Report.NetAssetsLiaTotal;
            r.RowType = ReportRowType.NatureTotal;
            r.CurAmount1 = total1;
            r.CurAmount2 = total2;
            list.Add(r);
            list.Add(new BLEntry() { RowType = ReportRowType.BlankRow });

            //shareholders funds


            r = new BLEntry();
            r.Title = Resources.Report.ShareholdersFunds;
            r.RowType = ReportRowType.Nature;
            list.Add(r);

            total1 = 0;
            total2 = 0;



            temp = from c in lists
                   where c.NONature == AccountNature.Equity
                   select c;
            if (temp.Count() > 0)
            {
                var rs = from c in lists
                         where c.NONature == AccountNature.Equity
                         orderby c.NO
                         select c;

                if (rs.Count() > 0)
                {
                    foreach (var db in rs)
                    {
                        ReportAccount dbe = db;

                        r = new BLEntry();
                        r.AccountNO = db.NO;
                        r.Title = dbe.NO + "&nbsp;" + dbe.Name;
                        r.RowType = ReportRowType.DataRow;
                        r.CurAmount1 = -dbe.CurAmount1;
                        r.CurAmount2 = -dbe.CurAmount2;
                        list.Add(r);
                    }

                    r = new BLEntry();
                    r.Title = Resources.Report.SubTotal;
                    r.RowType = ReportRowType.NoNatureTotal;
                    r.CurAmount1 = -rs.Sum(c => c.CurAmount1);
                    r.CurAmount2 = -rs.Sum(c => c.CurAmount2);
                    list.Add(r);

                    list.Add(new BLEntry() { RowType = ReportRowType.BlankRow });
                }

                r = new BLEntry();
                r.CurAmount1 = -temp.Sum(c => c.CurAmount1);
                r.CurAmount2 = -temp.Sum(c => c.CurAmount2);
                total1 += r.CurAmount1;
                total2 += r.CurAmount2;

            }



            temp = from c in lists
                   where c.NONature == AccountNature.Revenue || c.NONature == AccountNature.OtherIncome
                   || c.NONature == AccountNature.SalesReturn || c.NONature == AccountNature.COGS
                   || c.NONature == AccountNature.PurchasesReturn || c.NONature == AccountNature.Expenses
                   || c.NONature == AccountNature.OtherExpenses || c.NONature == AccountNature.ProvisionForBadDebt
                   select c;

            long ideUser = commonInformation.GetSessionIDAB();
            int intStartMonth = systemProfileService.GetStartMonth(ideUser);
            int intStartDay = systemProfileService.GetStartDay(ideUser);
            int intStartYear = systemProfileService.GetStartYear(ideUser);

            int intYear = date.Year;
            if (date < (new DateTime(date.Year, intStartMonth, intStartDay)))
                intYear = date.Year - 1;

            DateTime datFrom = new DateTime(1900, 1, 1);
            DateTime datTo = new DateTime(intYear, intStartMonth, intStartDay);
            datTo = datTo.AddDays(-1);

            DateTime datFrom1 = new DateTime(intYear, intStartMonth, intStartDay);

            DateTime datTo1 = date;
            dateFrom = datFrom1;

            

            //retained earnings
            decimal cash1 = 0;
            decimal cash2 = 0;
            var temp1 = from c in lists
                        where c.NONature == AccountNature.RetainedEarnings
                        select c;

            if (temp1.Count() > 0)
            {
                foreach (var db in temp1)
                {
                    cash1 -= db.CurAmount1;
                    cash2 -= db.CurAmount2;
                }
            }

            var rs1 = reportService.GetPL(ideUser, datFrom, datTo);

            if (rs1.Count() > 0)
            {
                if (rs1.Sum(c => c.CurAmount1) != 0 || rs1.Sum(c => c.CurAmount2) != 0)
                {
                    r = new BLEntry();
                    r.RowType = ReportRowType.DataRow;
                    cash1 += rs1.Sum(c => c.CurAmount1);
                    cash2 += rs1.Sum(c => c.CurAmount2);
                }
            }

            var rs2 = accountService.GetAccountByNature(ideUser, AccountNature.RetainedEarnings);
            r = new BLEntry();
            r.AccountNO = rs2.NO;
            r.Title = rs2.NO + "&nbsp;" + rs2.Name;
            r.RowType = ReportRowType.DataRow;
            r.CurAmount1 = cash1;
            r.CurAmount2 = cash2;
            list.Add(r);

            r = new BLEntry();
            r.Title = Resources.Report.SubTotal;
            r.RowType = ReportRowType.NoNatureTotal;
            r.CurAmount1 = cash1;
            r.CurAmount2 = cash2;
            total1 += r.CurAmount1;
            total2 += r.CurAmount2;
            list.Add(r);
            list.Add(new BLEntry() { RowType = ReportRowType.BlankRow });



            var plList = reportService.GetPL(ideUser, datFrom1, datTo1);



            if (plList.Count() > 0)
            {

                if (plList.Sum(c => c.CurAmount1) != 0 || plList.Sum(c => c.CurAmount2) != 0)
                {
                    r = new BLEntry();
                    r.Title = Resources.Report.PLforYear;
                    r.RowType = ReportRowType.DataRow;
                    r.CurAmount1 = plList.Sum(c => c.CurAmount1);
                    r.CurAmount2 = plList.Sum(c => c.CurAmount2);
                    list.Add(r);


                    r = new BLEntry();
                    r.Title = Resources.Report.SubTotal;
                    r.RowType = ReportRowType.NoNatureTotal;
                    r.CurAmount1 = plList.Sum(c => c.CurAmount1);
                    r.CurAmount2 = plList.Sum(c => c.CurAmount2);
                    total1 += r.CurAmount1;
                    total2 += r.CurAmount2;
                    list.Add(r);
                    list.Add(new BLEntry() { RowType = ReportRowType.BlankRow });
                }
            }

            r = new BLEntry();
            r.Title = Resources.Report.TotalShareHFunds;
            r.RowType = ReportRowType.NatureTotal;
            r.CurAmount1 = total1;
            r.CurAmount2 = total2;
            list.Add(r);
            return list;
        }



    }
}
