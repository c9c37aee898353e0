/*
 * Builds the data for a voucher report page. It resolves services, reads either a date range or a
 * number filter from the request, and fetches a table of bill rows for the session's account book.
 * It then loads each row's voucher and sorts it into one of eleven lists by bill type and the
 * fidbe value. Vouchers of the other-voucher type are split into one new voucher per voucher
 * number and filtered again. Every list's text fields are then truncated in place, and the
 * characters of the "acct" parameter null out chosen lists. Page_Load does all of this in one
 * pass, in this order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Zero.WebHelper;
using Zero.Core.Services;
using Zero.Core.Model;
using Zero.WebHelper.ViewModels;
using Zero.Core.Infrastructure;
using System.Data;
using Unity;

namespace QuadaVan.Report
{
    /// <summary>
    /// Fields of this page are filled on each request by Page_Load; Model gathers the sorted
    /// voucher lists and header values.
    /// </summary>
    public class TS : BasePage
    {
        /// <summary>
        /// Service fields stay null until Page_Load assigns them from the container.
        /// </summary>
        protected ICommonInformation commonInformation;
        protected IAccountBookService accountBookService;
        protected ICurrencyService currencyService;
        protected IReportService reportService;
        protected IAccountService accountService;
        protected ISystemProfileService systemProfileService;
        protected string Titlename;
        /// <summary>
        /// Account book id taken from the session; it scopes every service call below.
        /// </summary>
        protected long IDAB;
        protected TSReportModel Model = new TSReportModel();
        /// <summary>
        /// Stays empty unless the request asks for number mode (ByNO=1).
        /// </summary>
        protected string exportUrl = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            // Concrete service classes are resolved from the container on every page load.
            commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            accountBookService = Helper.getContainer().Resolve<AccountBookService>();
            currencyService = Helper.getContainer().Resolve<CurrencyService>();
            reportService = Helper.getContainer().Resolve<ReportService>();
            accountService = Helper.getContainer().Resolve<AccountService>();
            systemProfileService = Helper.getContainer().Resolve<SystemProfileService>();
            // One list per report section; the pairing with Model properties is set after the
            // loop, and several names cross over there.
            List<Voucher> vList = new List<Voucher>();
            List<Voucher> icList = new List<Voucher>();
            List<Voucher> rcList = new List<Voucher>();
            List<Voucher> ihList = new List<Voucher>();
            List<Voucher> psList = new List<Voucher>();
            List<Voucher> payList = new List<Voucher>();
            List<Voucher> phList = new List<Voucher>();
            List<Voucher> evList = new List<Voucher>();
            List<Voucher> payvList = new List<Voucher>();
            List<Voucher> ehList = new List<Voucher>();
            List<Voucher> allInOneList = new List<Voucher>();

            // Read first because the account book name, the currency and every report query depend
            // on it.
            IDAB = commonInformation.GetSessionIDAB();
            // DateTime.Now is passed as the fallback for both ends of the range when the parameter
            // is absent.
            Model.DateFrom = RequestQueryStringHelper.GetDateTime("DateFrom", DateTime.Now);
            Model.DateTo = RequestQueryStringHelper.GetDateTime("DateTo", DateTime.Now);
            Model.CompanyName = accountBookService.GetAccountBookByIDAB(IDAB).Name;
            Model.Cur = currencyService.GetSystemCurrency(IDAB).Cur;
            Titlename = Resources.Report.TS;
            // Kept on the model and used again at the end, where each character hides one section.
            string acct = RequestQueryStringHelper.GetString("acct", "");
            Model.acct = acct;
            
            // These two values are read through RequestHelper rather than
            // RequestQueryStringHelper, unlike the parameters above.
            short byNO = RequestHelper.GetShort("ByNO", 0);
            string noStr = RequestHelper.GetString("no", "");

            DataTable dt = null;
            // Only ByNO equal to 1 selects number mode, which queries by the number string and
            // builds an export link. Any other value, including the default 0, queries by the date
            // range and leaves exportUrl empty.
            if (byNO == 1)
            {
                dt = reportService.GetTS(this.IDAB, noStr);
                exportUrl = RequestHelper.GetPath() + "Report/TSExport.aspx?ByNO=1&no=" + noStr;
            }
            else
            {
                // Date mode: the same date bounds are applied again below to split other-type
                // vouchers.
                dt = reportService.GetTS(this.IDAB, Model.DateFrom, Model.DateTo);
            }

            Voucher v;
            // Each row supplies fbilltype, fidbill and, for some types, fidbe; fidbill is the
            // voucher id that is loaded next.
            foreach (DataRow r in dt.Rows)
            {
                // Rows whose voucher lookup returns null are skipped entirely.
                v = reportService.GetVoucherById(IDAB, Convert.ToInt64(r["fidbill"]));
                if (v != null)
                {
                    // The first matching test wins. For "inv", "pur" and "exp", fidbe equal to -1
                    // selects one list and any other value selects the second; for example "inv"
                    // with fidbe -1 goes to icList and "inv" with fidbe 42 goes to rcList. Rows
                    // with an unrecognised fbilltype are dropped.
                    if (r["fbilltype"].ToString() == "vou")
                        vList.Add(v);
                    else if (r["fbilltype"].ToString() == "inv" && Convert.ToInt64(r["fidbe"]) == -1)
                        icList.Add(v);
                    else if (r["fbilltype"].ToString() == "inv" && Convert.ToInt64(r["fidbe"]) != -1)
                        rcList.Add(v);
                    else if (r["fbilltype"].ToString() == "recpt")
                        ihList.Add(v);
                    else if (r["fbilltype"].ToString() == "pur" && Convert.ToInt64(r["fidbe"]) == -1)
                        psList.Add(v);
                    else if (r["fbilltype"].ToString() == "pur" && Convert.ToInt64(r["fidbe"]) != -1)
                        payList.Add(v);
                    else if (r["fbilltype"].ToString() == "pay")
                        phList.Add(v);
                    else if (r["fbilltype"].ToString() == "exp" && Convert.ToInt64(r["fidbe"]) == -1)
                        evList.Add(v);
                    else if (r["fbilltype"].ToString() == "exp" && Convert.ToInt64(r["fidbe"]) != -1)
                        payvList.Add(v);
                    else if (r["fbilltype"].ToString() == "payexp")
                        ehList.Add(v);
                    else if (r["fbilltype"].ToString() == BusinessType.QTVoucher)
                    {
                        if (v != null)
                        {
                            // One loaded bill may carry entries with several voucher numbers. Each
                            // group becomes its own Voucher in allInOne, so a bill with entries
                            // numbered A and B yields two report vouchers.
                            foreach (var voucher in v.Entries.GroupBy(c => c.VoucherNo))
                            {
                                Voucher v2 = new Voucher();
                                // v2 gets a new list holding only this group's entries. The entry
                                // objects themselves are shared with v, so the truncation below
                                // also changes them on v.
                                v2.Entries = v.Entries.Where(c => c.VoucherNo == voucher.Key).ToList();
                                // A group from GroupBy is never empty, so the first entry is
                                // present and supplies the header values for the split voucher.
                                var be = v2.Entries.FirstOrDefault();
                                v2.Date = be.Date;
                                v2.Cur = be.Cur;
                                v2.Rate = be.Rate;
                                v2.NoVoucher = be.VoucherNo;
                                // ProjName is set to empty, so the later 15-character project
                                // limit never applies to these vouchers.
                                v2.ProjName = "";
                                v2.IDBill = be.IDBill;
                                v2.VoucherType = BusinessType.QTVoucher;
                                v2.NoBill = be.VoucherNo;
                                // Number mode with a non-empty filter: the empty branch drops v2
                                // when neither its own number nor the parent's NoVoucher contains
                                // noStr, ignoring case. For example, noStr "ab" keeps NoBill
                                // "XAB-1". In number mode the date range is not checked at all.
                                if (byNO == 1 && noStr.Length > 0 && (!v2.NoBill.ToLower().Contains(noStr.ToLower()) && !v.NoVoucher.ToLower().Contains(noStr.ToLower())))
                                {
                                }
                                else if (byNO != 1 && !(Model.DateFrom <= v2.Date && v2.Date <= Model.DateTo))
                                {
                                    // Date mode: a split voucher dated outside the inclusive
                                    // DateFrom..DateTo range is left out; continue simply moves to
                                    // the next group.
                                    continue;
                                }
                                else
                                {
                                    // Reached in number mode when the number matches or noStr is
                                    // empty, and in date mode when the date is inside the range.
                                    allInOneList.Add(v2);
                                }
                            }
                        }
                    }
                }
            }
            // Note the crossover: rcList (inv, fidbe not -1) becomes invoCust and icList becomes
            // invoCash. Likewise payList becomes purSupp, psList becomes purCash, payvList becomes
            // expVen, ehList becomes payVen and evList becomes expCash.
            Model.acctIn = vList;
            Model.invoCust = rcList;
            Model.receCust = ihList;
            Model.invoCash = icList;
            Model.purSupp = payList;
            Model.paySupp = phList;
            Model.purCash = psList;
            Model.expVen = payvList;
            Model.payVen = ehList;
            Model.expCash = evList;
            Model.allInOne = allInOneList;
            //获取项目、部门的字符串长度
            foreach (Voucher voucher in Model.acctIn)
            {
                // This loop and the ten like it change the voucher objects in place. ProjName and
                // EmpName are cut to 15 characters, AcctName to 27 and Desc to 35, and null values
                // are left alone. For example, a 40-character Desc keeps its first 35 characters.
                var data = voucher;
                if (data.ProjName != null && data.ProjName.Length > 15)
                {
                    // Substring(0, 15) is only reached when Length exceeds 15, so it cannot go out
                    // of range.
                    data.ProjName = data.ProjName.Substring(0, 15);
                }
                if (data.EmpName != null && data.EmpName.Length > 15)
                {
                    data.EmpName = data.EmpName.Substring(0, 15);
                }
                foreach (var item in data.Entries)
                {
                    // Entries are changed through the reference, so the loaded voucher's own
                    // entries are shortened too.
                    var row = item;
                    if (row.AcctName != null && row.AcctName.Length > 27)
                    {
                        row.AcctName = row.AcctName.Substring(0, 27);
                    }
                    if (row.Desc != null && row.Desc.Length > 35)
                    {
                        // The 35-character description limit is the widest of the four.
                        row.Desc = row.Desc.Substring(0, 35);
                    }
                }
            }

            // Same limits as above, applied to the rcList vouchers.
            foreach (Voucher voucher in Model.invoCust)
            {
                var data = voucher;
                if (data.ProjName != null && data.ProjName.Length > 15)
                {
                    data.ProjName = data.ProjName.Substring(0, 15);
                }
                if (data.EmpName != null && data.EmpName.Length > 15)
                {
                    data.EmpName = data.EmpName.Substring(0, 15);
                }
                foreach (var item in data.Entries)
                {
                    var row = item;
                    if (row.AcctName != null && row.AcctName.Length > 27)
                    {
                        row.AcctName = row.AcctName.Substring(0, 27);
                    }
                    if (row.Desc != null && row.Desc.Length > 35)
                    {
                        row.Desc = row.Desc.Substring(0, 35);
                    }
                }
            }

            // Same limits, applied to the receipt ("recpt") vouchers.
            foreach (Voucher voucher in Model.receCust)
            {
                var data = voucher;
                if (data.ProjName != null && data.ProjName.Length > 15)
                {
                    data.ProjName = data.ProjName.Substring(0, 15);
                }
                if (data.EmpName != null && data.EmpName.Length > 15)
                {
                    data.EmpName = data.EmpName.Substring(0, 15);
                }
                foreach (var item in data.Entries)
                {
                    var row = item;
                    if (row.AcctName != null && row.AcctName.Length > 27)
                    {
                        row.AcctName = row.AcctName.Substring(0, 27);
                    }
                    if (row.Desc != null && row.Desc.Length > 35)
                    {
                        row.Desc = row.Desc.Substring(0, 35);
                    }
                }
            }

            // Same limits, applied to the "inv" vouchers whose fidbe is -1.
            foreach (Voucher voucher in Model.invoCash)
            {
                var data = voucher;
                if (data.ProjName != null && data.ProjName.Length > 15)
                {
                    data.ProjName = data.ProjName.Substring(0, 15);
                }
                if (data.EmpName != null && data.EmpName.Length > 15)
                {
                    data.EmpName = data.EmpName.Substring(0, 15);
                }
                foreach (var item in data.Entries)
                {
                    var row = item;
                    if (row.AcctName != null && row.AcctName.Length > 27)
                    {
                        row.AcctName = row.AcctName.Substring(0, 27);
                    }
                    if (row.Desc != null && row.Desc.Length > 35)
                    {
                        row.Desc = row.Desc.Substring(0, 35);
                    }
                }
            }

            // Same limits, applied to the "pur" vouchers whose fidbe is not -1.
            foreach (Voucher voucher in Model.purSupp)
            {
                var data = voucher;
                if (data.ProjName != null && data.ProjName.Length > 15)
                {
                    data.ProjName = data.ProjName.Substring(0, 15);
                }
                if (data.EmpName != null && data.EmpName.Length > 15)
                {
                    data.EmpName = data.EmpName.Substring(0, 15);
                }
                foreach (var item in data.Entries)
                {
                    var row = item;
                    if (row.AcctName != null && row.AcctName.Length > 27)
                    {
                        row.AcctName = row.AcctName.Substring(0, 27);
                    }
                    if (row.Desc != null && row.Desc.Length > 35)
                    {
                        row.Desc = row.Desc.Substring(0, 35);
                    }
                }
            }

            // Same limits, applied to the "pay" vouchers.
            foreach (Voucher voucher in Model.paySupp)
            {
                var data = voucher;
                if (data.ProjName != null && data.ProjName.Length > 15)
                {
                    data.ProjName = data.ProjName.Substring(0, 15);
                }
                if (data.EmpName != null && data.EmpName.Length > 15)
                {
                    data.EmpName = data.EmpName.Substring(0, 15);
                }
                foreach (var item in data.Entries)
                {
                    var row = item;
                    if (row.AcctName != null && row.AcctName.Length > 27)
                    {
                        row.AcctName = row.AcctName.Substring(0, 27);
                    }
                    if (row.Desc != null && row.Desc.Length > 35)
                    {
                        row.Desc = row.Desc.Substring(0, 35);
                    }
                }
            }

            // Same limits, applied to the "pur" vouchers whose fidbe is -1.
            foreach (Voucher voucher in Model.purCash)
            {
                var data = voucher;
                if (data.ProjName != null && data.ProjName.Length > 15)
                {
                    data.ProjName = data.ProjName.Substring(0, 15);
                }
                if (data.EmpName != null && data.EmpName.Length > 15)
                {
                    data.EmpName = data.EmpName.Substring(0, 15);
                }
                foreach (var item in data.Entries)
                {
                    var row = item;
                    if (row.AcctName != null && row.AcctName.Length > 27)
                    {
                        row.AcctName = row.AcctName.Substring(0, 27);
                    }
                    if (row.Desc != null && row.Desc.Length > 35)
                    {
                        row.Desc = row.Desc.Substring(0, 35);
                    }
                }
            }

            // Same limits, applied to the "exp" vouchers whose fidbe is not -1.
            foreach (Voucher voucher in Model.expVen)
            {
                var data = voucher;
                if (data.ProjName != null && data.ProjName.Length > 15)
                {
                    data.ProjName = data.ProjName.Substring(0, 15);
                }
                if (data.EmpName != null && data.EmpName.Length > 15)
                {
                    data.EmpName = data.EmpName.Substring(0, 15);
                }
                foreach (var item in data.Entries)
                {
                    var row = item;
                    if (row.AcctName != null && row.AcctName.Length > 27)
                    {
                        row.AcctName = row.AcctName.Substring(0, 27);
                    }
                    if (row.Desc != null && row.Desc.Length > 35)
                    {
                        row.Desc = row.Desc.Substring(0, 35);
                    }
                }
            }

            // Same limits, applied to the "payexp" vouchers.
            foreach (Voucher voucher in Model.payVen)
            {
                var data = voucher;
                if (data.ProjName != null && data.ProjName.Length > 15)
                {
                    data.ProjName = data.ProjName.Substring(0, 15);
                }
                if (data.EmpName != null && data.EmpName.Length > 15)
                {
                    data.EmpName = data.EmpName.Substring(0, 15);
                }
                foreach (var item in data.Entries)
                {
                    var row = item;
                    if (row.AcctName != null && row.AcctName.Length > 27)
                    {
                        row.AcctName = row.AcctName.Substring(0, 27);
                    }
                    if (row.Desc != null && row.Desc.Length > 35)
                    {
                        row.Desc = row.Desc.Substring(0, 35);
                    }
                }
            }

            // Same limits, applied to the "exp" vouchers whose fidbe is -1.
            foreach (Voucher voucher in Model.expCash)
            {
                var data = voucher;
                if (data.ProjName != null && data.ProjName.Length > 15)
                {
                    data.ProjName = data.ProjName.Substring(0, 15);
                }
                if (data.EmpName != null && data.EmpName.Length > 15)
                {
                    data.EmpName = data.EmpName.Substring(0, 15);
                }
                foreach (var item in data.Entries)
                {
                    var row = item;
                    if (row.AcctName != null && row.AcctName.Length > 27)
                    {
                        row.AcctName = row.AcctName.Substring(0, 27);
                    }
                    if (row.Desc != null && row.Desc.Length > 35)
                    {
                        row.Desc = row.Desc.Substring(0, 35);
                    }
                }
            }

            // Split vouchers have ProjName set to empty, so only EmpName and the entry fields can
            // be cut here; those entries are shared with the loaded bill.
            foreach (Voucher voucher in Model.allInOne)
            {
                var data = voucher;
                if (data.ProjName != null && data.ProjName.Length > 15)
                {
                    data.ProjName = data.ProjName.Substring(0, 15);
                }
                if (data.EmpName != null && data.EmpName.Length > 15)
                {
                    data.EmpName = data.EmpName.Substring(0, 15);
                }
                foreach (var item in data.Entries)
                {
                    var row = item;
                    if (row.AcctName != null && row.AcctName.Length > 27)
                    {
                        row.AcctName = row.AcctName.Substring(0, 27);
                    }
                    if (row.Desc != null && row.Desc.Length > 35)
                    {
                        row.Desc = row.Desc.Substring(0, 35);
                    }
                }
            }

            // Runs after truncation, so sections hidden here have still been loaded and trimmed.
            // Characters '0' to '9' and 'a' each set one Model list to null rather than emptying
            // it; other characters are ignored and repeats have no extra effect. For example, acct
            // "03a" nulls acctIn, invoCash and allInOne.
            foreach (char c in acct)
            {
                if (c == '0')
                    Model.acctIn = null;
                else if (c == '1')
                    Model.invoCust = null;
                else if (c == '2')
                    Model.receCust = null;
                else if (c == '3')
                    Model.invoCash = null;
                else if (c == '4')
                    Model.purSupp = null;
                else if (c == '5')
                    Model.paySupp = null;
                else if (c == '6')
                    Model.purCash = null;
                else if (c == '7')
                    Model.expVen = null;
                else if (c == '8')
                    Model.payVen = null;
                else if (c == '9')
                    Model.expCash = null;
                else if (c == 'a')
                    Model.allInOne = null;
            }
        }
    }
}
