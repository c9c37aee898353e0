/*
 * Builds the data for a voucher listing report in one Page_Load pass. It resolves its services,
 * reads the account book from the session and the filters from the request, then fetches bill rows
 * either by a document number or by a date range. Each row's voucher is loaded and sorted into one
 * of eleven category lists by bill type and by whether fidbe is -1; combined QT vouchers are split
 * into one voucher per entry VoucherNo. The lists are then trimmed to fixed text widths, the
 * categories named in acct are set to null, and the rest are ordered by NoVoucher for the view,
 * which reads Model and Titlename.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Zero.Core.Model;
using Zero.Core.Services;
using Zero.Core.Infrastructure;
using Zero.WebHelper;
using Zero.WebHelper.ViewModels;
using Unity;


namespace QuadaVan.Report
{
    public partial class AVS : BasePage
    {
        /// <summary>
        /// Each service field stays null until Page_Load resolves it, so nothing may use these
        /// fields before that method has run.
        /// </summary>
        protected ICommonInformation commonInformation;
        protected IAccountBookService accountBookService;
        protected ICurrencyService currencyService;
        protected IReportService reportService;
        protected IAccountService accountService;
        protected ISystemProfileService systemProfileService;
        /// <summary>
        /// Report title taken from the Report resource in Page_Load.
        /// </summary>
        protected string Titlename;
        /// <summary>
        /// Filled by Page_Load. When it finishes, each category list is either sorted by NoVoucher
        /// or null, and null means the acct parameter asked to hide that category.
        /// </summary>
        protected TSReportModel Model = new TSReportModel();

        /// <summary>
        /// Account book id read from the session. It is passed to every service call, so all rows
        /// and vouchers come from that one book.
        /// </summary>
        protected Int64 IDAB;

        /// <summary>
        /// Does all the work of the page in a fixed order: resolve, query, classify, split,
        /// truncate, hide, sort. Hiding must come after the lists are assigned to Model, and
        /// sorting must come last so it skips the nulled lists.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Each concrete class is resolved from the shared container and stored behind its
            // interface. This must happen before any service call below.
            commonInformation = Zero.WebHelper.Helper.getContainer().Resolve<CommonInformation>();
            accountBookService = Zero.WebHelper.Helper.getContainer().Resolve<AccountBookService>();
            currencyService = Zero.WebHelper.Helper.getContainer().Resolve<CurrencyService>();
            reportService = Zero.WebHelper.Helper.getContainer().Resolve<ReportService>();
            accountService = Zero.WebHelper.Helper.getContainer().Resolve<AccountService>();
            systemProfileService = Zero.WebHelper.Helper.getContainer().Resolve<SystemProfileService>();

            List<Voucher> acctIn = new List<Voucher>();   //会计转入
            List<Voucher> invoCust = new List<Voucher>();  //客户开票
            List<Voucher> invoCash = new List<Voucher>();  //客户现金开票
            List<Voucher> receCust = new List<Voucher>();  //收客户款
            List<Voucher> purSupp = new List<Voucher>();  //供应商开票
            List<Voucher> paySupp = new List<Voucher>();  //付供应商款
            List<Voucher> purCash = new List<Voucher>();  //供应商现金开票
            List<Voucher> expVen = new List<Voucher>();  //员工报销
            List<Voucher> payVen = new List<Voucher>();  //支付员工或分摊项目
            List<Voucher> expCash = new List<Voucher>();  //现金报销
            // Collects the per-VoucherNo vouchers split out of QT rows. Unlike the other lists,
            // these are new Voucher objects and not ones loaded from the service.
            List<Voucher> allInOne = new List<Voucher>();
            IDAB = commonInformation.GetSessionIDAB();

            // When DateFrom or DateTo is absent, the current moment is used, time of day included,
            // and that value is also the bound for the inclusive date filter on QT splits.
            Model.DateFrom = RequestQueryStringHelper.GetDateTime("DateFrom", DateTime.Now);
            Model.DateTo = RequestQueryStringHelper.GetDateTime("DateTo", DateTime.Now);
            // The company name and system currency are read from the same account book, so the
            // whole report shows the session's own book.
            Model.CompanyName = accountBookService.GetAccountBookByIDAB(IDAB).Name;
            Model.Cur = currencyService.GetSystemCurrency(IDAB).Cur;
            Titlename = Resources.Report.AVS;

            // Each character in acct names a category to hide (see the loop at the end). An empty
            // string hides nothing.
            string acct = RequestQueryStringHelper.GetString("acct", "");
            Model.acct = acct;
            // ByNO equal to 1 selects search by number. Any other value, including the default 0,
            // selects the date range. These two values come through RequestHelper, not
            // RequestQueryStringHelper.
            short ByNO = RequestHelper.GetShort("ByNO", 0);
            string no = RequestHelper.GetString("no", "");

            DataTable dt = null;
            if (ByNO == 1)
            {
                // Rows whose bill matches the number text no, for this account book.
                dt = reportService.GetTS(IDAB, no);
            }
            else
            {
                // Rows for this account book within DateFrom to DateTo.
                dt = reportService.GetTS(IDAB, Model.DateFrom, Model.DateTo);
            }
            // Each row names one bill through fidbill. A row whose voucher comes back null is
            // skipped, so it appears in no list.
            foreach (DataRow row in dt.Rows)
            {
                Voucher voucher = reportService.GetVoucherById(IDAB, Convert.ToInt64(row["fidbill"]));
                if (voucher != null)
                {
                    #region 设置会计转入
                    // The branches are tested in order and the first match wins. A row whose
                    // fbilltype matches no branch is dropped without error.
                    if (row["fbilltype"].ToString() == "vou")
                    {
                        acctIn.Add(voucher);
                    }
                    #endregion
                    #region 设置现金开票
                    else if (row["fbilltype"].ToString() == "inv" && Convert.ToInt64(row["fidbe"]) == -1)
                    {
                        invoCash.Add(voucher);
                    }
                    #endregion
                    #region 设置客户开票
                    else if (row["fbilltype"].ToString() == "inv" && Convert.ToInt64(row["fidbe"]) != -1)
                    {
                        invoCust.Add(voucher);
                    }
                    #endregion
                    #region 设置收客户款
                    else if (row["fbilltype"].ToString() == "recpt")
                    {
                        receCust.Add(voucher);
                    }
                    #endregion
                    #region 设置供应商现金开票
                    else if (row["fbilltype"].ToString() == "pur" && Convert.ToInt64(row["fidbe"]) == -1)
                    {
                        purCash.Add(voucher);
                    }
                    #endregion
                    #region 设置供应商开票
                    else if (row["fbilltype"].ToString() == "pur" && Convert.ToInt64(row["fidbe"]) != -1)
                    {
                        purSupp.Add(voucher);
                    }
                    #endregion
                    #region 设置付供应商款
                    else if (row["fbilltype"].ToString() == "pay")
                    {
                        paySupp.Add(voucher);
                    }
                    #endregion
                    #region 设置现金报销
                    else if (row["fbilltype"].ToString() == "exp" && Convert.ToInt64(row["fidbe"]) == -1)
                    {
                        expCash.Add(voucher);
                    }
                    #endregion
                    #region 设置员工报销
                    else if (row["fbilltype"].ToString() == "exp" && Convert.ToInt64(row["fidbe"]) != -1)
                    {
                        expVen.Add(voucher);
                    }
                    #endregion
                    #region 设置支付员工或分摊项目
                    else if (row["fbilltype"].ToString() == "payexp")
                    {
                        payVen.Add(voucher);
                    }
                    #endregion
                    #region 设置综合单据
                    else if (row["fbilltype"].ToString() == BusinessType.QTVoucher)
                    {
                        if (voucher != null)
                        {
                            List<BillEntryAccount> tmp = voucher.Entries;
                            // Groups the parent's entries by VoucherNo. Each key produces one
                            // output voucher; for example, entries numbered A, A, B give two
                            // vouchers.
                            var linQrelist = from c in tmp
                                             group c by c.VoucherNo into gr
                                             select gr;
                            foreach (var voucher1 in linQrelist)
                            {
                                Voucher newVoucher = new Voucher();
                                // Entries are picked again from the parent by the group key. This
                                // yields the same entries as the group, in their original order.
                                newVoucher.Entries = voucher.Entries.Where(c => c.VoucherNo == voucher1.Key).ToList();

                                // A group is never empty, so tmp2 is never null here. The new
                                // voucher's date, currency, rate, bill id and numbers are all
                                // copied from its first entry.
                                var tmp2 = newVoucher.Entries.FirstOrDefault();
                                newVoucher.Date = tmp2.Date;
                                newVoucher.Cur = tmp2.Cur;
                                newVoucher.Rate = tmp2.Rate;
                                newVoucher.NoVoucher = tmp2.VoucherNo;
                                // ProjName is set to empty and EmpName is left unset, so the
                                // truncation below has nothing to shorten on these fields.
                                newVoucher.ProjName = "";
                                newVoucher.IDBill = tmp2.IDBill;
                                newVoucher.VoucherType = BusinessType.QTVoucher;
                                newVoucher.NoBill = tmp2.VoucherNo;

                                // In number mode the split is kept only if no appears, ignoring
                                // case, in its own number or in the parent's NoVoucher. For
                                // example, no "ab" keeps a split numbered "QT-AB01". An empty no
                                // keeps every split.
                                if (ByNO == 1 && no.Length > 0)
                                {
                                    if (!(newVoucher.NoBill.ToLower().Contains(no.ToLower()) || voucher.NoVoucher.ToLower().Contains(no.ToLower())))
                                    {
                                        continue;
                                    }
                                }
                                else if (ByNO != 1)
                                {
                                  if (!(newVoucher.Date >= Model.DateFrom && newVoucher.Date <= Model.DateTo))
                                  {
                                    continue;
                                  }
                                }

                                allInOne.Add(newVoucher);
                            }
                        }
                    }
                    #endregion
                }
            }
            // The local lists are handed to Model here, so the truncation, hiding and sorting
            // below all act on Model.
            Model.acctIn = acctIn;
            Model.invoCust = invoCust;
            Model.receCust = receCust;
            Model.invoCash = invoCash;
            Model.purSupp = purSupp;
            Model.paySupp = paySupp;
            Model.purCash = purCash;
            Model.expVen = expVen;
            Model.payVen = payVen;
            Model.expCash = expCash;
            Model.allInOne = allInOne;

            #region 处理长度问题
            // Loaded vouchers and their entries are changed in place, so the shortened text is
            // what the view shows.
            foreach (Voucher voucher in Model.acctIn)
            {
                if (voucher.ProjName != null && voucher.ProjName.Length > 15)
                {
                    voucher.ProjName = voucher.ProjName.Substring(0, 15);
                }
                if (voucher.EmpName != null && voucher.EmpName.Length > 15)
                {
                    voucher.EmpName = voucher.EmpName.Substring(0, 15);
                }
                // Entry text is shortened the same way for every voucher, with a null check so
                // missing names or descriptions are left alone.
                foreach (var entry in voucher.Entries)
                {
                    if (entry.AcctName != null && entry.AcctName.Length > 27)
                    {
                        entry.AcctName = entry.AcctName.Substring(0, 27);
                    }
                    if (entry.Desc != null && entry.Desc.Length > 35)
                    {
                        entry.Desc = entry.Desc.Substring(0, 35);
                    }
                }
            }
            foreach (Voucher voucher in Model.invoCust)
            {
                if (voucher.ProjName != null && voucher.ProjName.Length > 15)
                {
                    voucher.ProjName = voucher.ProjName.Substring(0, 15);
                }
                if (voucher.EmpName != null && voucher.EmpName.Length > 15)
                {
                    voucher.EmpName = voucher.EmpName.Substring(0, 15);
                }
                foreach (var entry in voucher.Entries)
                {
                    if (entry.AcctName != null && entry.AcctName.Length > 27)
                    {
                        entry.AcctName = entry.AcctName.Substring(0, 27);
                    }
                    if (entry.Desc != null && entry.Desc.Length > 35)
                    {
                        entry.Desc = entry.Desc.Substring(0, 35);
                    }
                }
            }
            foreach (Voucher voucher in Model.receCust)
            {
                if (voucher.ProjName != null && voucher.ProjName.Length > 15)
                {
                    voucher.ProjName = voucher.ProjName.Substring(0, 15);
                }
                if (voucher.EmpName != null && voucher.EmpName.Length > 15)
                {
                    voucher.EmpName = voucher.EmpName.Substring(0, 15);
                }
                foreach (var entry in voucher.Entries)
                {
                    if (entry.AcctName != null && entry.AcctName.Length > 27)
                    {
                        entry.AcctName = entry.AcctName.Substring(0, 27);
                    }
                    if (entry.Desc != null && entry.Desc.Length > 35)
                    {
                        entry.Desc = entry.Desc.Substring(0, 35);
                    }
                }
            }
            foreach (Voucher voucher in Model.invoCash)
            {
                if (voucher.ProjName != null && voucher.ProjName.Length > 15)
                {
                    voucher.ProjName = voucher.ProjName.Substring(0, 15);
                }
                if (voucher.EmpName != null && voucher.EmpName.Length > 15)
                {
                    voucher.EmpName = voucher.EmpName.Substring(0, 15);
                }
                foreach (var entry in voucher.Entries)
                {
                    if (entry.AcctName != null && entry.AcctName.Length > 27)
                    {
                        entry.AcctName = entry.AcctName.Substring(0, 27);
                    }
                    if (entry.Desc != null && entry.Desc.Length > 35)
                    {
                        entry.Desc = entry.Desc.Substring(0, 35);
                    }
                }
            }
            foreach (Voucher voucher in Model.purSupp)
            {
                if (voucher.ProjName != null && voucher.ProjName.Length > 15)
                {
                    voucher.ProjName = voucher.ProjName.Substring(0, 15);
                }
                if (voucher.EmpName != null && voucher.EmpName.Length > 15)
                {
                    voucher.EmpName = voucher.EmpName.Substring(0, 15);
                }
                foreach (var entry in voucher.Entries)
                {
                    if (entry.AcctName != null && entry.AcctName.Length > 27)
                    {
                        entry.AcctName = entry.AcctName.Substring(0, 27);
                    }
                    if (entry.Desc != null && entry.Desc.Length > 35)
                    {
                        entry.Desc = entry.Desc.Substring(0, 35);
                    }
                }
            }
            foreach (Voucher voucher in Model.paySupp)
            {
                if (voucher.ProjName != null && voucher.ProjName.Length > 15)
                {
                    voucher.ProjName = voucher.ProjName.Substring(0, 15);
                }
                if (voucher.EmpName != null && voucher.EmpName.Length > 15)
                {
                    voucher.EmpName = voucher.EmpName.Substring(0, 15);
                }
                foreach (var entry in voucher.Entries)
                {
                    if (entry.AcctName != null && entry.AcctName.Length > 27)
                    {
                        entry.AcctName = entry.AcctName.Substring(0, 27);
                    }
                    if (entry.Desc != null && entry.Desc.Length > 35)
                    {
                        entry.Desc = entry.Desc.Substring(0, 35);
                    }
                }
            }
            foreach (Voucher voucher in Model.purCash)
            {
                if (voucher.ProjName != null && voucher.ProjName.Length > 15)
                {
                    voucher.ProjName = voucher.ProjName.Substring(0, 15);
                }
                if (voucher.EmpName != null && voucher.EmpName.Length > 15)
                {
                    voucher.EmpName = voucher.EmpName.Substring(0, 15);
                }
                foreach (var entry in voucher.Entries)
                {
                    if (entry.AcctName != null && entry.AcctName.Length > 27)
                    {
                        entry.AcctName = entry.AcctName.Substring(0, 27);
                    }
                    if (entry.Desc != null && entry.Desc.Length > 35)
                    {
                        entry.Desc = entry.Desc.Substring(0, 35);
                    }
                }
            }
            foreach (Voucher voucher in Model.expVen)
            {
                if (voucher.ProjName != null && voucher.ProjName.Length > 15)
                {
                    voucher.ProjName = voucher.ProjName.Substring(0, 15);
                }
                if (voucher.EmpName != null && voucher.EmpName.Length > 15)
                {
                    voucher.EmpName = voucher.EmpName.Substring(0, 15);
                }
                foreach (var entry in voucher.Entries)
                {
                    if (entry.AcctName != null && entry.AcctName.Length > 27)
                    {
                        entry.AcctName = entry.AcctName.Substring(0, 27);
                    }
                    if (entry.Desc != null && entry.Desc.Length > 35)
                    {
                        entry.Desc = entry.Desc.Substring(0, 35);
                    }
                }
            }
            foreach (Voucher voucher in Model.payVen)
            {
                if (voucher.ProjName != null && voucher.ProjName.Length > 15)
                {
                    voucher.ProjName = voucher.ProjName.Substring(0, 15);
                }
                if (voucher.EmpName != null && voucher.EmpName.Length > 15)
                {
                    voucher.EmpName = voucher.EmpName.Substring(0, 15);
                }
                foreach (var entry in voucher.Entries)
                {
                    if (entry.AcctName != null && entry.AcctName.Length > 27)
                    {
                        entry.AcctName = entry.AcctName.Substring(0, 27);
                    }
                    if (entry.Desc != null && entry.Desc.Length > 35)
                    {
                        entry.Desc = entry.Desc.Substring(0, 35);
                    }
                }
            }
            foreach (Voucher voucher in Model.expCash)
            {
                if (voucher.ProjName != null && voucher.ProjName.Length > 15)
                {
                    voucher.ProjName = voucher.ProjName.Substring(0, 15);
                }
                if (voucher.EmpName != null && voucher.EmpName.Length > 15)
                {
                    voucher.EmpName = voucher.EmpName.Substring(0, 15);
                }
                foreach (var entry in voucher.Entries)
                {
                    if (entry.AcctName != null && entry.AcctName.Length > 27)
                    {
                        entry.AcctName = entry.AcctName.Substring(0, 27);
                    }
                    if (entry.Desc != null && entry.Desc.Length > 35)
                    {
                        entry.Desc = entry.Desc.Substring(0, 35);
                    }
                }
            }
            // The split QT vouchers share entry objects with their parent voucher, so shortening
            // an entry here also changes it in the parent.
            foreach (Voucher voucher in Model.allInOne)
            {
                if (voucher.ProjName != null && voucher.ProjName.Length > 15)
                {
                    voucher.ProjName = voucher.ProjName.Substring(0, 15);
                }
                if (voucher.EmpName != null && voucher.EmpName.Length > 15)
                {
                    voucher.EmpName = voucher.EmpName.Substring(0, 15);
                }
                foreach (var entry in voucher.Entries)
                {
                    if (entry.AcctName != null && entry.AcctName.Length > 27)
                    {
                        entry.AcctName = entry.AcctName.Substring(0, 27);
                    }
                    if (entry.Desc != null && entry.Desc.Length > 35)
                    {
                        entry.Desc = entry.Desc.Substring(0, 35);
                    }
                }
            }
            #endregion
            // Characters 0 to 9 and a each hide one category. For example, acct "27a" hides
            // receCust, expVen and allInOne. Other characters are ignored, and repeating a
            // character has no further effect. The hidden lists were still fetched and trimmed
            // above.
            foreach (char ch in acct)
            {
                if (ch == '0')
                {
                    // Nulling the list, not emptying it, is how the view can tell a hidden
                    // category from one that has no rows.
                    Model.acctIn = null;
                }
                else if (ch == '1')
                {
                    Model.invoCust = null;
                }
                else if (ch == '2')
                {
                    Model.receCust = null;
                }
                else if (ch == '3')
                {
                    Model.invoCash = null;
                }
                else if (ch == '4')
                {
                    Model.purSupp = null;
                }
                else if (ch == '5')
                {
                    Model.paySupp = null;
                }
                else if (ch == '6')
                {
                    Model.purCash = null;
                }
                else if (ch == '7')
                {
                    Model.expVen = null;
                }
                else if (ch == '8')
                {
                    Model.payVen = null;
                }
                else if (ch == '9')
                {
                    Model.expCash = null;
                }
                else if (ch == 'a')
                {
                    Model.allInOne = null;
                }
            }

            // Each remaining list is replaced by a new list in ascending NoVoucher order. OrderBy
            // is stable, so vouchers with equal numbers keep their classification order. Hidden
            // lists stay null.
            Model.acctIn = Model.acctIn != null ? Model.acctIn.OrderBy(c => c.NoVoucher).ToList() : null;
            Model.invoCust = Model.invoCust != null ? Model.invoCust.OrderBy(c => c.NoVoucher).ToList() : null;
            Model.receCust = Model.receCust != null ? Model.receCust.OrderBy(c => c.NoVoucher).ToList() : null;
            Model.invoCash = Model.invoCash != null ? Model.invoCash.OrderBy(c => c.NoVoucher).ToList() : null;
            Model.purSupp = Model.purSupp != null ? Model.purSupp.OrderBy(c => c.NoVoucher).ToList() : null;
            Model.paySupp = Model.paySupp != null ? Model.paySupp.OrderBy(c => c.NoVoucher).ToList() : null;
            Model.purCash = Model.purCash != null ? Model.purCash.OrderBy(c => c.NoVoucher).ToList() : null;
            Model.expVen = Model.expVen != null ? Model.expVen.OrderBy(c => c.NoVoucher).ToList() : null;
            Model.payVen = Model.payVen != null ? Model.payVen.OrderBy(c => c.NoVoucher).ToList() : null;
            Model.expCash = Model.expCash != null ? Model.expCash.OrderBy(c => c.NoVoucher).ToList() : null;
            // allInOne is ordered by the NoVoucher copied from each split's first entry, so splits
            // from one QT voucher sort among themselves by their own numbers.
            Model.allInOne = Model.allInOne != null ? Model.allInOne.OrderBy(c => c.NoVoucher).ToList() : null;
        }
    }
}
