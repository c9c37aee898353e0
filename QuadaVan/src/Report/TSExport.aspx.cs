/*
 * Builds a transaction-summary CSV for the account book held in the session and sends it to the
 * browser as a download. Page_Load resolves its services from the Unity container and fetches bill
 * rows, either by voucher number or by date range. It loads a voucher for each row and sorts it
 * into one of eleven lists, by bill type and by whether the row's fidbe value is -1. The acct
 * query string then switches sections off, and the titles of the remaining sections are laid out
 * as an index block. Each remaining section is written as a header row plus one block per voucher,
 * made of entry rows and a totals row. All output builds up in one StringBuilder, which is encoded
 * as UTF-8 and passed to Helper.ExportFile at the end.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Generic;
using System.Linq;
using Zero.WebHelper;
using Unity;
using Zero.WebHelper.ViewModels;
using Zero.Core;
using Zero.Core.Services;
using Zero.Core.Model;
using Zero.Core.Infrastructure;
using System.Data;
using Zero.DatabaseProvider;
using System.Text;

namespace QuadaVan.Report
{
    public partial class TSExport : BasePage
    {
        /// <summary>
        /// Each service field is filled from the Unity container at the top of Page_Load, so it
        /// holds null until that method has run.
        /// </summary>
        protected ICommonInformation commonInformation;
        protected IAccountBookService accountBookService;
        protected ICurrencyService currencyService;
        protected IReportService reportService;
        protected IAccountService accountService;
        protected ISystemProfileService systemProfileService;
        /// <summary>
        /// Page_Load declares its own local Model of type TSReportModel, so inside that method the
        /// name Model refers to the local and not to this field.
        /// </summary>
        protected ReportModel Model = new ReportModel();

        /// <summary>
        /// Starts empty and is set to the TS resource title during Page_Load. The CSV takes its
        /// title line straight from the resource, not from this field.
        /// </summary>
        protected string title = "";


        /// <summary>
        /// Runs the whole export in one pass, in a fixed order: resolve services, read the request,
        /// fetch and classify rows, apply the acct switches, write the index block, write the
        /// sections, then send the file. The order matters because the switch step marks a section
        /// as off by setting its list to null, and every later step tests for that null. The index
        /// block must also be written before any section body.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Resolves concrete classes rather than the interfaces the fields declare. Unity can
            // build a concrete class without a registered interface mapping, and the result is
            // assigned to the interface-typed field.
            IUnityContainer container = Helper.getContainer();
            commonInformation = container.Resolve<CommonInformation>();
            accountBookService = container.Resolve<AccountBookService>();
            currencyService = container.Resolve<CurrencyService>();
            reportService = container.Resolve<ReportService>();
            accountService = container.Resolve<AccountService>();
            systemProfileService = container.Resolve<SystemProfileService>();

            // Collects the whole CSV in memory. Every line ends with a bare "\n", and nothing
            // reaches the response until ExportFile at the end.
            StringBuilder sb = new StringBuilder();
            // One list per report section. A row reaches at most one of them because the
            // classification below is a single else-if chain. QT vouchers are an exception in that
            // one voucher can add several split vouchers to listAllInOne.
            List<Voucher> listAcctIn = new List<Voucher>();
            List<Voucher> listInvoCust = new List<Voucher>();
            List<Voucher> listReceCust = new List<Voucher>();
            List<Voucher> listInvoCash = new List<Voucher>();
            List<Voucher> listPurSupp = new List<Voucher>();
            List<Voucher> listPaySupp = new List<Voucher>();
            List<Voucher> listPurCash = new List<Voucher>();
            List<Voucher> listExpVen = new List<Voucher>();
            List<Voucher> listPayVen = new List<Voucher>();
            List<Voucher> listExpCash = new List<Voucher>();
            List<Voucher> listAllInOne = new List<Voucher>();

            // The account-book id scopes every lookup in this method: the book name, the system
            // currency, both GetTS overloads, GetVoucherById and each SQLGetData.Bill call all
            // receive it.
            var idab = commonInformation.GetSessionIDAB();

            // The local model carries the header values and the eleven section lists; the rest of
            // the method reads and writes only this object.
            TSReportModel Model = new TSReportModel();
            Model.CompanyName = accountBookService.GetAccountBookByIDAB(idab).Name;
            // DateTime.Now is passed as the second argument for both dates. The dates filter the
            // fetch only when ByNO is not 1, but they also appear in the header and are used in
            // the QT date filter.
            Model.DateFrom = RequestQueryStringHelper.GetDateTime("DateFrom", DateTime.Now);
            Model.DateTo = RequestQueryStringHelper.GetDateTime("DateTo", DateTime.Now);
            // Cur is the system currency code. Each voucher's bill currency is compared against it
            // to decide whether the foreign-currency and rate columns get filled.
            Model.Cur = this.currencyService.GetSystemCurrency(idab).Cur;
          





            this.title = Resources.Report.TS;

            // acct is a string of one-character switches, each hiding one section. The characters
            // '0' to '9' and 'a' are recognised in the switch below. The raw string is also kept
            // on the model.
            string sortacct = RequestQueryStringHelper.GetString("acct", "");
            Model.acct = sortacct;

            // Only the value 1 selects the voucher-number lookup below. Any other value, including
            // the default 0, uses the date range instead.
            short ByNO = RequestHelper.GetShort("ByNO", 0);                 //以編號檢索
            string no = RequestHelper.GetString("no", "");                  //憑證編號

            // Each row of this table must carry fidbill and fbilltype. Rows of type inv, pur or
            // exp must also carry fidbe, because the classification converts it to a long.
            DataTable dtTS = null;

            // Both overloads yield bill rows, not vouchers. Each row only points at a bill through
            // fidbill, and the full voucher is fetched per row in the loop below.
            if (ByNO == 1)
            {
                // With a number lookup, the date range is ignored at this point, but it is still
                // read later by the QT date filter only when ByNO is not 1.
                dtTS = this.reportService.GetTS(idab, no);
            }
            else
            {

                dtTS = this.reportService.GetTS(idab, Model.DateFrom, Model.DateTo);
            }

            // Receives the titles of the sections that survive the acct switches, in the order
            // they are tested further down. Its count picks the one-, two- or three-column index
            // layout.
            List<string> listTS = new List<string>();
            //給類別集合賦值,給賦值

            foreach (System.Data.DataRow item in dtTS.Rows)
            {
                // One GetVoucherById call per row. A row whose voucher comes back null is skipped
                // entirely and appears in no section.
                var voucher = reportService.GetVoucherById(idab, Convert.ToInt64(item["fidbill"]));
                if (voucher != null)
                {

                    // The fbilltype text is compared exactly and case-sensitively. Because of the
                    // && short-circuit, fidbe is converted only for inv, pur and exp rows, so
                    // other rows need no fidbe value. A DBNull fidbe on those three types makes
                    // Convert.ToInt64 throw InvalidCastException. A row whose type matches no
                    // branch is dropped.
                    if (item["fbilltype"].ToString() == "vou")
                    {
                        listAcctIn.Add(voucher);
                    }
                    else if (item["fbilltype"].ToString() == "inv" && Convert.ToInt64(item["fidbe"]) == -1)
                    {
                        // An inv row with fidbe of -1 goes to the cash-invoice list. The next
                        // branch takes every other inv row, so each inv row lands in exactly one
                        // of the two lists.
                        listInvoCash.Add(voucher);
                    }
                    else if (item["fbilltype"].ToString() == "inv" && Convert.ToInt64(item["fidbe"]) != -1)
                    {
                        listInvoCust.Add(voucher);
                    }
                    else if (item["fbilltype"].ToString() == "recpt")
                    {
                        // Receipt rows have no fidbe test, so every recpt voucher goes to the
                        // customer-receipt list whatever its fidbe value.
                        listReceCust.Add(voucher);
                    }
                    else if (item["fbilltype"].ToString() == "pur" && Convert.ToInt64(item["fidbe"]) == -1)
                    {
                        // Purchase rows split on fidbe the same way invoices do: -1 goes to the
                        // cash-purchase list, and any other value goes to the supplier-purchase
                        // list on the next branch.
                        listPurCash.Add(voucher);
                    }
                    else if (item["fbilltype"].ToString() == "pur" && Convert.ToInt64(item["fidbe"]) != -1)
                    {
                        listPurSupp.Add(voucher);
                    }
                    else if (item["fbilltype"].ToString() == "pay")
                    {
                        // Pay rows are not split by fidbe; all of them go to the supplier-payment
                        // section.
                        listPaySupp.Add(voucher);
                    }
                    else if (item["fbilltype"].ToString() == "exp" && Convert.ToInt64(item["fidbe"]) == -1)
                    {
                        // Expense rows split on fidbe: -1 goes to the cash-expense list, and any
                        // other value goes to the vendor-expense list on the next branch.
                        listExpCash.Add(voucher);
                    }
                    else if (item["fbilltype"].ToString() == "exp" && Convert.ToInt64(item["fidbe"]) != -1)
                    {
                        listExpVen.Add(voucher);
                    }
                    else if (item["fbilltype"].ToString() == "payexp")
                    {
                        // payexp rows go to the vendor-payment list without any fidbe test.
                        listPayVen.Add(voucher);
                    }
                    else if (item["fbilltype"].ToString() == BusinessType.QTVoucher)
                    {
                        if (voucher != null)
                        {
                            // Splits one QT voucher into one voucher per distinct VoucherNo among
                            // its entries. For example, entries numbered A, A, B become two
                            // vouchers holding two entries and one entry. GroupBy keeps the order
                            // in which each key first appears, so A comes out before B.
                            var entryGroup = voucher.Entries.GroupBy(c => c.VoucherNo);
                            foreach (var c in entryGroup)
                            {
                                Voucher newvoucher = new Voucher();
                                // The Where selects exactly the entries of the current group, so
                                // the list always has at least one element and the FirstOrDefault
                                // below never returns null.
                                newvoucher.Entries = voucher.Entries.Where(cc => cc.VoucherNo == c.Key).ToList();
                                var entry = newvoucher.Entries.FirstOrDefault();
                                // The date, currency and rate of the split voucher come from the
                                // group's first entry only. A later entry with a different date,
                                // currency or rate does not change them.
                                newvoucher.Date = entry.Date;
                                newvoucher.Cur = entry.Cur;
                                newvoucher.Rate = entry.Rate;
                                newvoucher.NoVoucher = entry.VoucherNo;
                                // The project is blanked, so the project cell of this voucher's
                                // first row is empty.
                                newvoucher.ProjName = "";
                                // NoVoucher above and NoBill below both carry the group's
                                // VoucherNo. NoVoucher later becomes the key for the
                                // SQLGetData.Bill lookup when the all-in-one section is written.
                                newvoucher.IDBill = entry.IDBill;
                                newvoucher.VoucherType = BusinessType.QTVoucher;
                                newvoucher.NoBill = entry.VoucherNo;

                                // In number mode with a non-empty number, a group is kept when the
                                // number appears, case-insensitively, inside either the group's
                                // own number or the parent voucher's number. For example, a search
                                // for "12" keeps a group numbered "qt-0120". An empty number keeps
                                // every group.
                                if (ByNO == 1 && no.Length > 0 && !newvoucher.NoBill.ToLower().Contains(no.ToLower()) && !voucher.NoVoucher.ToLower().Contains(no.ToLower()))
                                {
                                    continue;
                                }
                                else if (ByNO != 1 && (Model.DateFrom > newvoucher.Date || newvoucher.Date > Model.DateTo))
                                {
                                    continue;
                                }
                                else
                                {
                                    // Only QT vouchers get this per-group filtering. Vouchers of
                                    // every other type are taken just as GetTS returned their
                                    // rows.
                                    listAllInOne.Add(newvoucher);
                                }
                            }
                        }
                    }
                }
            }

            // Every list is non-null here even when empty. A section that is not switched off is
            // therefore written with its title and header row even if it has no vouchers.
            Model.acctIn = listAcctIn;
            Model.invoCust = listInvoCust;
            Model.receCust = listReceCust;
            Model.invoCash = listInvoCash;

            Model.purSupp = listPurSupp;
            Model.paySupp = listPaySupp;
            Model.purCash = listPurCash;
            Model.expVen = listExpVen;
            Model.payVen = listPayVen;
            Model.expCash = listExpCash;


            Model.allInOne = listAllInOne;


            #region  實現sortTS排序
            // Each character of acct sets one list to null. Repeating a character or using an
            // unknown one has no further effect. For example, "29a" hides the customer-receipt,
            // cash-expense and all-in-one sections. The order of characters in acct does not
            // change the output order.
            foreach (var item in sortacct)
            {
                switch (item)
                {
                    case '0':
                        Model.acctIn = null;
                        break;
                    case '1':
                        Model.invoCust = null;
                        break;
                    case '2':
                        Model.receCust = null;
                        break;
                    case '3':
                        Model.invoCash = null;
                        break;
                    case '4':
                        Model.purSupp = null;
                        break;
                    case '5':
                        Model.paySupp = null;
                        break;
                    case '6':
                        Model.purCash = null;
                        break;
                    case '7':
                        Model.expVen = null;
                        break;
                    case '8':
                        Model.payVen = null;
                        break;
                    case '9':
                        Model.expCash = null;
                        break;
                    // 'a' is the switch for the eleventh section, because the digits only cover
                    // ten.
                    case 'a':
                        Model.allInOne = null;
                        break;
                    default:
                        break;
                }
            }
            #endregion

            // Titles are collected in this fixed order, with the all-in-one title last. The
            // section bodies further down are written with all-in-one second, so its place in the
            // index differs from its place in the body.
            if (Model.acctIn != null)
            {
                listTS.Add(Resources.Report.AcctInput);
            }
            if (Model.invoCust != null)
            {
                listTS.Add(Resources.Report.InvCust);
            }
            if (Model.receCust != null)
            {
                listTS.Add(Resources.Report.RecCust);
            }
            if (Model.invoCash != null)
            {
                listTS.Add(Resources.Report.InvCash);
            }
            if (Model.purSupp != null)
            {
                listTS.Add(Resources.Report.PurSupp);
            }
            if (Model.paySupp != null)
            {
                listTS.Add(Resources.Report.PaySupp);
            }
            if (Model.purCash != null)
            {
                listTS.Add(Resources.Report.PurCash);
            }
            if (Model.expVen != null)
            {
                listTS.Add(Resources.Report.ExpVen);
            }
            if (Model.payVen != null)
            {
                listTS.Add(Resources.Report.PayVen);
            }
            if (Model.expCash != null)
            {
                listTS.Add(Resources.Report.ExpCash);
            }
            if (Model.allInOne != null)
            {
                listTS.Add(Resources.Report.AllInOneSheet);
            }

            // The file opens with the company name on the first line and the report title on the
            // second; the third line describes the selection.
            sb.Append(Model.CompanyName);
            sb.Append("\n");
            sb.Append(Resources.Report.TS);
            sb.Append("\n");
            // Reads ByNO from the request again rather than reusing the local. A value of 0 writes
            // the period line; any other value writes the voucher-number line.
            if (RequestHelper.GetShort("ByNO", 0) == 0)
            {
                // The commas in the pattern put each short-format date in its own cell, so the
                // line reads: period label, start date, "to" label, end date.
                sb.AppendFormat(Resources.Report.PeriodFm + " ,{0} ," + Resources.Report.To + ",{1}", Model.DateFrom.ToShortDateString(), Model.DateTo.ToShortDateString());
            }
            else
            {
                // The number typed into the search is read from the request again and placed in
                // the cell after the voucher-number label.
                sb.AppendFormat(Resources.WebText.VoucherNo + " : ,{0} ", RequestHelper.GetString("no", ""));
            }
            sb.Append("\n");

            // With one to four sections, the index is a single column. The first title shares a
            // line with the Sections label, and each further title sits on its own line after a
            // leading empty cell. With zero sections, none of these branches runs and no index is
            // written.
            if (listTS.Count < 5 && listTS.Count > 0)
            {
                sb.AppendFormat(Resources.Report.Sections + ",{0}", listTS[0]);
                sb.Append("\n");
                for (int i = 1; i < listTS.Count; i++)
                {
                    sb.AppendFormat(",{0}", listTS[i]);
                    sb.Append("\n");
                }
            }
            else if (listTS.Count < 9 && listTS.Count > 4)
            {
                // The Sections label is written without a line break, so the first row of the grid
                // continues on the same line as the label.
                sb.AppendFormat(Resources.Report.Sections);
                // Only slots 4 to 7 of this array are ever filled, from titles 4 onward. Slots
                // past the last title stay null, and AppendFormat renders a null argument as an
                // empty string, which yields a blank cell.
                var listTS1 = new string[8];
                for (int i = 4; i < listTS.Count; i++)
                {
                    listTS1[i] = listTS[i];
                }
                // Always writes four rows, pairing title k with title k+4. With six titles T0 to
                // T5 the rows are ",T0,T4", ",T1,T5", ",T2," and ",T3,". The first title column is
                // always full because this branch needs at least five titles.
                for (int i = 4; i < 8; i++)
                {
                    sb.AppendFormat(",{0},{1}", listTS[i - 4], listTS1[i]);
                    sb.Append("\n");
                }
            }
            else if (listTS.Count > 8)
            {
                sb.AppendFormat(Resources.Report.Sections);
                // Only slots 8 and above are filled. With eleven lists the count never exceeds
                // eleven, so slot 11 always stays null and the last row's third cell is always
                // blank.
                var listTS1 = new string[12];
                for (int i = 8; i < listTS.Count; i++)
                {
                    listTS1[i] = listTS[i];
                }
                // Writes four rows of three columns, with title k beside titles k+4 and k+8. With
                // nine titles the rows are ",T0,T4,T8", ",T1,T5,", ",T2,T6," and ",T3,T7,".
                for (int i = 8; i < 12; i++)
                {
                    sb.AppendFormat(",{0},{1},{2}", listTS[i - 8], listTS[i - 4], listTS1[i]);
                    sb.Append("\n");
                }
            }

            // Each section begins with a blank line, then its title, then a header row of eleven
            // columns. The column order in the header must match the argument order in the
            // AppendFormat patterns below.
            if (Model.acctIn != null)
            {

                sb.Append("\n");
                sb.Append(Resources.Report.AcctInput);
                sb.Append("\n");

                //表头
                sb.Append(Resources.Report.TransDate + "," + Resources.Report.TransNo + "," + Resources.Report.Item + "," + Resources.Report.Description + "," + Resources.Report.Dr + Resources.Report.FCurr + "," + Resources.Report.CurrRate + "," +
                    Resources.Report.Dr + Resources.Report.LCurr + "," + Resources.Report.Cr + Resources.Report.FCurr + "," + Resources.Report.CurrRate + "," +
                    Resources.Report.Cr + Resources.Report.LCurr + "," + Resources.Report.Project);
                sb.Append("\n");

                // Each voucher becomes one block: a first row carrying the date and number, one
                // row per further entry, a totals row, and a blank line.
                foreach (Voucher voucher in Model.acctIn)
                {
                    var vouc = voucher;
                    // Running local-currency sums for the Dr and Cr sides of this one voucher.
                    // They restart at zero for every voucher and feed the totals row.
                    var drcurt = new decimal(0);
                    var crcurt = new decimal(0);

                    // s1 and s2 hold the Dr and Cr foreign amounts, s3 and s4 the rate shown
                    // beside each, and s5 and s6 the Dr and Cr amounts in the system currency.
                    var s1 = "";
                    var s2 = "";
                    var s3 = "";
                    var s4 = "";
                    var s5 = "";
                    var s6 = "";


                    // Makes a new SQLGetData and runs one Bill query per voucher, keyed by voucher
                    // number. Only the first returned row is read, so its currency and rate apply
                    // to every entry of the voucher. An empty result makes Rows[0] throw
                    // IndexOutOfRangeException.
                    SQLGetData getdata = new SQLGetData();
                    DataTable dtt = getdata.Bill(idab, vouc.NoVoucher);

                    Boolean haveoth = false;
                    // The comparison is an exact, case-sensitive string match. A bill in any other
                    // currency than the system one turns on the foreign and rate columns for the
                    // whole voucher.
                    if (dtt.Rows[0]["fcur"].ToString() != Model.Cur)
                    {
                        haveoth = true;
                    }
                    // The rate is converted even when the bill is in the system currency, so frate
                    // must hold a value: Convert.ToDecimal throws InvalidCastException on DBNull.
                    var oth = Convert.ToDecimal(dtt.Rows[0]["frate"]);
                    var othcur = dtt.Rows[0]["fcur"].ToString();


                    // A voucher with no entries writes no detail rows at all, only the totals row
                    // with zeros, and its date and number are never shown.
                    if (vouc.Entries.Count > 0)
                    {
                        // The foreign amount is derived by dividing the entry amount by the bill
                        // rate. For example, an amount of 780 at a rate of 7.8 gives 100, shown
                        // after the bill currency code and two spaces. A rate of 0 on a foreign
                        // bill throws DivideByZeroException here.
                        if (haveoth == true && vouc.Entries[0].DC == 1)
                        {
                            s1 = othcur + "  " + Common.FormatAmountReport(vouc.Entries[0].CurAmount / oth).Replace(',', ' ');
                            s3 = oth.ToString("N2").Replace(',', ' ');
                        }

                        if (haveoth == true && vouc.Entries[0].DC == -1)
                        {
                            s2 = othcur + "  " + Common.FormatAmountReport(vouc.Entries[0].CurAmount / oth).Replace(',', ' ');
                            s4 = oth.ToString("N2").Replace(',', ' ');
                        }

                        // An entry whose DC is 1 fills the Dr system-currency cell and adds to the
                        // Dr total; -1 does the same for the Cr side. Any other value leaves both
                        // cells blank and adds to neither total.
                        if (vouc.Entries[0].DC == 1)
                        {
                            // N2 adds group separators, and replacing them with spaces keeps the
                            // amount in one CSV cell. For example, 12345.6 becomes "12,345.60" and
                            // then "12 345.60".
                            s5 = Model.Cur + "  " + vouc.Entries[0].CurAmount.ToString("N2").Replace(',', ' ');
                            drcurt = drcurt + vouc.Entries[0].CurAmount;
                        }
                        else if (vouc.Entries[0].DC == -1)
                        {
                            s6 = Model.Cur + "  " + vouc.Entries[0].CurAmount.ToString("N2").Replace(',', ' ');
                            crcurt = crcurt + vouc.Entries[0].CurAmount;

                        }

                        // The argument indexes place the cells as date, number, item, description,
                        // Dr foreign, rate, Dr local, Cr foreign, rate, Cr local, project. This
                        // matches the eleven-column header above.
                        sb.AppendFormat("{0},{1},{2},{3},{7},{9},{4},{8},{10},{5},{6}", vouc.Date.ToShortDateString(), Helper.CsvField(vouc.NoVoucher), Helper.CsvField(vouc.Entries[0].AcctName),
                        Helper.CsvField(vouc.Entries[0].Desc), s5, s6, Helper.CsvField(vouc.ProjName), s1, s2, s3, s4);
                        sb.Append("\n");
                        // All six cells are cleared for each entry. Without this, a debit entry
                        // following a credit entry would repeat the credit amounts in its row.
                        for (int i = 1; i < vouc.Entries.Count; i++)
                        {
                            s1 = "";
                            s2 = "";
                            s3 = "";
                            s4 = "";
                            s5 = "";
                            s6 = "";

                            if (haveoth == true && vouc.Entries[i].DC == 1)
                            {
                                s1 = othcur + "  " + Common.FormatAmountReport(vouc.Entries[i].CurAmount / oth).Replace(',', ' ');
                                s3 = oth.ToString("N2").Replace(',', ' ');
                            }

                            if (haveoth == true && vouc.Entries[i].DC == -1)
                            {
                                s2 = othcur + "  " + Common.FormatAmountReport(vouc.Entries[i].CurAmount / oth).Replace(',', ' ');
                                s4 = oth.ToString("N2").Replace(',', ' ');
                            }

                            if (vouc.Entries[i].DC == 1)
                            {
                                s5 = Model.Cur + "  " + vouc.Entries[i].CurAmount.ToString("N2").Replace(',', ' ');
                                drcurt = drcurt + vouc.Entries[i].CurAmount;
                            }
                            else if (vouc.Entries[i].DC == -1)
                            {
                                s6 = Model.Cur + "  " + vouc.Entries[i].CurAmount.ToString("N2").Replace(',', ' ');
                                crcurt = crcurt + vouc.Entries[i].CurAmount;
                            }



                            // Continuation rows leave the date and number cells empty and end with
                            // an empty project cell, so the amounts stay aligned under the same
                            // header columns.
                            sb.AppendFormat(",,{0},{1},{4},{6},{2},{5},{7},{3},", Helper.CsvField(vouc.Entries[i].AcctName), Helper.CsvField(vouc.Entries[i].Desc), s5, s6, s1, s2, s3, s4);
                            sb.Append("\n");
                        }
                    }

                    // Only s1 to s4 are reset because the totals row reuses them for the foreign
                    // totals and rates. The local totals are built inline from drcurt and crcurt.
                    s1 = "";
                    s2 = "";
                    s3 = "";
                    s4 = "";
                    if (haveoth == true)
                    {
                        // The foreign totals are the local totals divided by the rate, formatted
                        // with N2 instead of FormatAmountReport. For example, a Dr total of 1560
                        // at a rate of 7.8 shows 200.00. After rounding, this can differ slightly
                        // from the sum of the per-entry foreign amounts shown above.
                        s1 = othcur + "  " + (drcurt / oth).ToString("N2").Replace(',', ' ');
                        s2 = othcur + "  " + (crcurt / oth).ToString("N2").Replace(',', ' ');
                        s3 = oth.ToString("N2").Replace(',', ' ');
                        s4 = oth.ToString("N2").Replace(',', ' ');
                    }
                    // The totals row starts with four empty cells, so its amounts fall under the
                    // same six amount columns as the entry rows.
                    sb.AppendFormat(",,,,{2},{4},{0},{3},{5},{1},", Model.Cur + "  " + drcurt.ToString("N2").Replace(',', ' '), Model.Cur + "  " + crcurt.ToString("N2").Replace(',', ' '), s1, s2, s3, s4);
                    sb.Append("\n");
                    // The second line break leaves a blank line between one voucher block and the
                    // next.
                    sb.Append("\n");
                }
            }


            // The all-in-one section is written second, straight after the acctIn section,
            // although its title comes last in the index block. Its vouchers are the per-number
            // splits built from QT vouchers.
            if (Model.allInOne != null)
            {

                sb.Append("\n");
                sb.Append(Resources.Report.AllInOneSheet);
                sb.Append("\n");

                //表头
                sb.Append(Resources.Report.TransDate + "," + Resources.Report.TransNo + "," + Resources.Report.Item + "," + Resources.Report.Description + "," + Resources.Report.Dr + Resources.Report.FCurr + "," + Resources.Report.CurrRate + "," +
                    Resources.Report.Dr + Resources.Report.LCurr + "," + Resources.Report.Cr + Resources.Report.FCurr + "," + Resources.Report.CurrRate + "," +
                    Resources.Report.Cr + Resources.Report.LCurr + "," + Resources.Report.Project);
                sb.Append("\n");

                // Each split voucher is written with the same eleven-column block layout as the
                // acctIn section.
                foreach (Voucher voucher in Model.allInOne)
                {
                    var vouc = voucher;
                    var drcurt = new decimal(0);
                    var crcurt = new decimal(0);

                    var s1 = "";
                    var s2 = "";
                    var s3 = "";
                    var s4 = "";
                    var s5 = "";
                    var s6 = "";


                    SQLGetData getdata = new SQLGetData();
                    // NoVoucher of a split voucher is the group's own VoucherNo, so this Bill
                    // lookup fetches the bill for that group rather than for the parent QT
                    // voucher.
                    DataTable dtt = getdata.Bill(idab, vouc.NoVoucher);

                    // Foreign columns appear only when the first row of the bill's currency
                    // differs from the system currency read at the start.
                    Boolean haveoth = false;
                    if (dtt.Rows[0]["fcur"].ToString() != Model.Cur)
                    {
                        haveoth = true;
                    }
                    // The rate is read unconditionally, so the Bill result needs a convertible
                    // frate value even for a bill in the system currency.
                    var oth = Convert.ToDecimal(dtt.Rows[0]["frate"]);
                    var othcur = dtt.Rows[0]["fcur"].ToString();


                    // A split voucher always has at least one entry, because the split keeps only
                    // groups that exist. This branch therefore always runs here.
                    if (vouc.Entries.Count > 0)
                    {
                        if (haveoth == true && vouc.Entries[0].DC == 1)
                        {
                            // With a rate of 0.5, an entry amount of 40 shows 80 in the foreign
                            // column. Division happens before formatting, so the full decimal
                            // quotient is what gets formatted.
                            s1 = othcur + "  " + Common.FormatAmountReport(vouc.Entries[0].CurAmount / oth).Replace(',', ' ');
                            s3 = oth.ToString("N2").Replace(',', ' ');
                        }

                        if (haveoth == true && vouc.Entries[0].DC == -1)
                        {
                            s2 = othcur + "  " + Common.FormatAmountReport(vouc.Entries[0].CurAmount / oth).Replace(',', ' ');
                            s4 = oth.ToString("N2").Replace(',', ' ');
                        }

                        if (vouc.Entries[0].DC == 1)
                        {
                            s5 = Model.Cur + "  " + vouc.Entries[0].CurAmount.ToString("N2").Replace(',', ' ');
                            drcurt = drcurt + vouc.Entries[0].CurAmount;
                        }
                        else if (vouc.Entries[0].DC == -1)
                        {
                            s6 = Model.Cur + "  " + vouc.Entries[0].CurAmount.ToString("N2").Replace(',', ' ');
                            crcurt = crcurt + vouc.Entries[0].CurAmount;

                        }

                        // The first entry shares its row with the voucher date and number, and the
                        // project cell of that row is empty because the split sets ProjName to "".
                        sb.AppendFormat("{0},{1},{2},{3},{7},{9},{4},{8},{10},{5},{6}", vouc.Date.ToShortDateString(), Helper.CsvField(vouc.NoVoucher), Helper.CsvField(vouc.Entries[0].AcctName),
                        Helper.CsvField(vouc.Entries[0].Desc), s5, s6, Helper.CsvField(vouc.ProjName), s1, s2, s3, s4);
                        sb.Append("\n");
                        // Later entries in the same group start from index 1. Their date and
                        // number cells stay blank, so the group reads as one block.
                        for (int i = 1; i < vouc.Entries.Count; i++)
                        {
                            s1 = "";
                            s2 = "";
                            s3 = "";
                            s4 = "";
                            s5 = "";
                            s6 = "";

                            if (haveoth == true && vouc.Entries[i].DC == 1)
                            {
                                s1 = othcur + "  " + Common.FormatAmountReport(vouc.Entries[i].CurAmount / oth).Replace(',', ' ');
                                s3 = oth.ToString("N2").Replace(',', ' ');
                            }

                            if (haveoth == true && vouc.Entries[i].DC == -1)
                            {
                                s2 = othcur + "  " + Common.FormatAmountReport(vouc.Entries[i].CurAmount / oth).Replace(',', ' ');
                                s4 = oth.ToString("N2").Replace(',', ' ');
                            }

                            if (vouc.Entries[i].DC == 1)
                            {
                                s5 = Model.Cur + "  " + vouc.Entries[i].CurAmount.ToString("N2").Replace(',', ' ');
                                drcurt = drcurt + vouc.Entries[i].CurAmount;
                            }
                            else if (vouc.Entries[i].DC == -1)
                            {
                                s6 = Model.Cur + "  " + vouc.Entries[i].CurAmount.ToString("N2").Replace(',', ' ');
                                crcurt = crcurt + vouc.Entries[i].CurAmount;
                            }



                            sb.AppendFormat(",,{0},{1},{4},{6},{2},{5},{7},{3},", Helper.CsvField(vouc.Entries[i].AcctName), Helper.CsvField(vouc.Entries[i].Desc), s5, s6, s1, s2, s3, s4);
                            sb.Append("\n");
                        }
                    }

                    s1 = "";
                    s2 = "";
                    s3 = "";
                    s4 = "";
                    if (haveoth == true)
                    {
                        // Totals only cover entries whose DC is 1 or -1. With entries of 50 Dr and
                        // 50 Cr at a rate of 2, both foreign totals show 25.00.
                        s1 = othcur + "  " + (drcurt / oth).ToString("N2").Replace(',', ' ');
                        s2 = othcur + "  " + (crcurt / oth).ToString("N2").Replace(',', ' ');
                        s3 = oth.ToString("N2").Replace(',', ' ');
                        s4 = oth.ToString("N2").Replace(',', ' ');
                    }
                    sb.AppendFormat(",,,,{2},{4},{0},{3},{5},{1},", Model.Cur + "  " + drcurt.ToString("N2").Replace(',', ' '), Model.Cur + "  " + crcurt.ToString("N2").Replace(',', ' '), s1, s2, s3, s4);
                    sb.Append("\n");
                    sb.Append("\n");
                }
            }

            // Customer invoices add a twelfth column for the salesman after the project, and the
            // first-row pattern below fills it from EmpName.
            if (Model.invoCust != null)
            {
                sb.Append("\n");
                sb.Append(Resources.Report.InvCust);
                sb.Append("\n");

                //表头
                sb.Append(Resources.Report.TransDate + "," + Resources.Report.TransNo + "," + Resources.Report.Item + "," + Resources.Report.Description + "," + Resources.Report.Dr + Resources.Report.FCurr + "," + Resources.Report.CurrRate + "," +
                    Resources.Report.Dr + Resources.Report.LCurr + "," + Resources.Report.Cr + Resources.Report.FCurr + "," + Resources.Report.CurrRate + "," +
                    Resources.Report.Cr + Resources.Report.LCurr + "," + Resources.Report.Project + "," + Resources.Report.Salesman);
                sb.Append("\n");



                // The loop order follows the order in which GetTS returned the rows, since the
                // list was filled in that order.
                foreach (Voucher voucher in Model.invoCust)
                {
                    var vouc = voucher;
                    var drcurt = new decimal(0);
                    var crcurt = new decimal(0);

                    var s1 = "";
                    var s2 = "";
                    var s3 = "";
                    var s4 = "";
                    var s5 = "";
                    var s6 = "";


                    SQLGetData getdata = new SQLGetData();
                    // The bill is looked up again by voucher number even though the voucher was
                    // already loaded. Currency and rate come only from this query, not from the
                    // loaded voucher.
                    DataTable dtt = getdata.Bill(idab, vouc.NoVoucher);

                    Boolean haveoth = false;
                    if (dtt.Rows[0]["fcur"].ToString() != Model.Cur)
                    {
                        haveoth = true;
                    }
                    // A rate of 1 on a foreign bill makes the foreign cells equal the local
                    // amounts, with only the currency code changed.
                    var oth = Convert.ToDecimal(dtt.Rows[0]["frate"]);
                    var othcur = dtt.Rows[0]["fcur"].ToString();


                    if (vouc.Entries.Count > 0)
                    {
                        if (haveoth == true && vouc.Entries[0].DC == 1)
                        {
                            s1 = othcur + "  " + Common.FormatAmountReport(vouc.Entries[0].CurAmount / oth).Replace(',', ' ');
                            s3 = oth.ToString("N2").Replace(',', ' ');
                        }

                        if (haveoth == true && vouc.Entries[0].DC == -1)
                        {
                            s2 = othcur + "  " + Common.FormatAmountReport(vouc.Entries[0].CurAmount / oth).Replace(',', ' ');
                            s4 = oth.ToString("N2").Replace(',', ' ');
                        }

                        if (vouc.Entries[0].DC == 1)
                        {
                            s5 = Model.Cur + "  " + vouc.Entries[0].CurAmount.ToString("N2").Replace(',', ' ');
                            drcurt = drcurt + vouc.Entries[0].CurAmount;
                        }
                        else if (vouc.Entries[0].DC == -1)
                        {
                            s6 = Model.Cur + "  " + vouc.Entries[0].CurAmount.ToString("N2").Replace(',', ' ');
                            crcurt = crcurt + vouc.Entries[0].CurAmount;

                        }

                        // Argument 7 is the salesman cell, placed last. The amount cells still
                        // follow the order Dr foreign, rate, Dr local, Cr foreign, rate, Cr local,
                        // now at indexes 8 to 11 and 4 to 5.
                        sb.AppendFormat("{0},{1},{2},{3},{8},{10},{4},{9},{11},{5},{6},{7}", vouc.Date.ToShortDateString(), Helper.CsvField(vouc.NoVoucher), Helper.CsvField(vouc.Entries[0].AcctName),
                        Helper.CsvField(vouc.Entries[0].Desc), s5, s6, Helper.CsvField(vouc.ProjName), Helper.CsvField(vouc.EmpName), s1, s2, s3, s4);
                        sb.Append("\n");
                        // Continuation rows in this section reuse the eleven-column pattern, so
                        // the salesman appears only on the voucher's first row.
                        for (int i = 1; i < vouc.Entries.Count; i++)
                        {
                            s1 = "";
                            s2 = "";
                            s3 = "";
                            s4 = "";
                            s5 = "";
                            s6 = "";

                            if (haveoth == true && vouc.Entries[i].DC == 1)
                            {
                                s1 = othcur + "  " + Common.FormatAmountReport(vouc.Entries[i].CurAmount / oth).Replace(',', ' ');
                                s3 = oth.ToString("N2").Replace(',', ' ');
                            }

                            if (haveoth == true && vouc.Entries[i].DC == -1)
                            {
                                s2 = othcur + "  " + Common.FormatAmountReport(vouc.Entries[i].CurAmount / oth).Replace(',', ' ');
                                s4 = oth.ToString("N2").Replace(',', ' ');
                            }

                            if (vouc.Entries[i].DC == 1)
                            {
                                s5 = Model.Cur + "  " + vouc.Entries[i].CurAmount.ToString("N2").Replace(',', ' ');
                                drcurt = drcurt + vouc.Entries[i].CurAmount;
                            }
                            else if (vouc.Entries[i].DC == -1)
                            {
                                s6 = Model.Cur + "  " + vouc.Entries[i].CurAmount.ToString("N2").Replace(',', ' ');
                                crcurt = crcurt + vouc.Entries[i].CurAmount;
                            }



                            sb.AppendFormat(",,{0},{1},{4},{6},{2},{5},{7},{3},", Helper.CsvField(vouc.Entries[i].AcctName), Helper.CsvField(vouc.Entries[i].Desc), s5, s6, s1, s2, s3, s4);
                            sb.Append("\n");
                        }
                    }

                    s1 = "";
                    s2 = "";
                    s3 = "";
                    s4 = "";
                    if (haveoth == true)
                    {
                        // The totals row never carries the salesman or project; it holds only the
                        // six amount cells.
                        s1 = othcur + "  " + (drcurt / oth).ToString("N2").Replace(',', ' ');
                        s2 = othcur + "  " + (crcurt / oth).ToString("N2").Replace(',', ' ');
                        s3 = oth.ToString("N2").Replace(',', ' ');
                        s4 = oth.ToString("N2").Replace(',', ' ');
                    }
                    sb.AppendFormat(",,,,{2},{4},{0},{3},{5},{1},", Model.Cur + "  " + drcurt.ToString("N2").Replace(',', ' '), Model.Cur + "  " + crcurt.ToString("N2").Replace(',', ' '), s1, s2, s3, s4);
                    sb.Append("\n");
                    sb.Append("\n");
                }
            }

            // The customer-receipt section keeps the eleven-column header with no salesman column.
            if (Model.receCust != null)
            {

                sb.Append("\n");
                sb.Append(Resources.Report.RecCust);
                sb.Append("\n");

                //表头
                sb.Append(Resources.Report.TransDate + "," + Resources.Report.TransNo + "," + Resources.Report.Item + "," + Resources.Report.Description + "," + Resources.Report.Dr + Resources.Report.FCurr + "," + Resources.Report.CurrRate + "," +
                    Resources.Report.Dr + Resources.Report.LCurr + "," + Resources.Report.Cr + Resources.Report.FCurr + "," + Resources.Report.CurrRate + "," +
                    Resources.Report.Cr + Resources.Report.LCurr + "," + Resources.Report.Project);
                sb.Append("\n");

                // Each receipt voucher gets its own Bill lookup and its own totals. Nothing
                // accumulates across vouchers or sections.
                foreach (Voucher voucher in Model.receCust)
                {
                    var vouc = voucher;
                    var drcurt = new decimal(0);
                    var crcurt = new decimal(0);

                    var s1 = "";
                    var s2 = "";
                    var s3 = "";
                    var s4 = "";
                    var s5 = "";
                    var s6 = "";


                    SQLGetData getdata = new SQLGetData();
                    // A receipt whose voucher number matches no bill row stops the whole export at
                    // Rows[0], since nothing catches the exception.
                    DataTable dtt = getdata.Bill(idab, vouc.NoVoucher);

                    Boolean haveoth = false;
                    if (dtt.Rows[0]["fcur"].ToString() != Model.Cur)
                    {
                        haveoth = true;
                    }
                    // The rate keeps its full stored precision for the division but is shown
                    // rounded to two places. For example, a stored 7.8125 displays as 7.81.
                    var oth = Convert.ToDecimal(dtt.Rows[0]["frate"]);
                    var othcur = dtt.Rows[0]["fcur"].ToString();


                    if (vouc.Entries.Count > 0)
                    {
                        if (haveoth == true && vouc.Entries[0].DC == 1)
                        {
                            // FormatAmountReport formats the per-entry foreign amount. Commas are
                            // still replaced afterwards, so its output cannot split a cell.
                            s1 = othcur + "  " + Common.FormatAmountReport(vouc.Entries[0].CurAmount / oth).Replace(',', ' ');
                            s3 = oth.ToString("N2").Replace(',', ' ');
                        }

                        if (haveoth == true && vouc.Entries[0].DC == -1)
                        {
                            s2 = othcur + "  " + Common.FormatAmountReport(vouc.Entries[0].CurAmount / oth).Replace(',', ' ');
                            s4 = oth.ToString("N2").Replace(',', ' ');
                        }

                        // Dr and Cr are decided per entry, so one receipt can fill both sides
                        // across its rows. Each row, however, carries only one side.
                        if (vouc.Entries[0].DC == 1)
                        {
                            s5 = Model.Cur + "  " + vouc.Entries[0].CurAmount.ToString("N2").Replace(',', ' ');
                            drcurt = drcurt + vouc.Entries[0].CurAmount;
                        }
                        else if (vouc.Entries[0].DC == -1)
                        {
                            s6 = Model.Cur + "  " + vouc.Entries[0].CurAmount.ToString("N2").Replace(',', ' ');
                            crcurt = crcurt + vouc.Entries[0].CurAmount;

                        }

                        sb.AppendFormat("{0},{1},{2},{3},{7},{9},{4},{8},{10},{5},{6}", vouc.Date.ToShortDateString(), Helper.CsvField(vouc.NoVoucher), Helper.CsvField(vouc.Entries[0].AcctName),
                        Helper.CsvField(vouc.Entries[0].Desc), s5, s6, Helper.CsvField(vouc.ProjName), s1, s2, s3, s4);
                        sb.Append("\n");
                        // The loop runs Count - 1 times. A receipt with three entries writes the
                        // first-row line plus two continuation lines before its totals.
                        for (int i = 1; i < vouc.Entries.Count; i++)
                        {
                            s1 = "";
                            s2 = "";
                            s3 = "";
                            s4 = "";
                            s5 = "";
                            s6 = "";

                            if (haveoth == true && vouc.Entries[i].DC == 1)
                            {
                                s1 = othcur + "  " + Common.FormatAmountReport(vouc.Entries[i].CurAmount / oth).Replace(',', ' ');
                                s3 = oth.ToString("N2").Replace(',', ' ');
                            }

                            if (haveoth == true && vouc.Entries[i].DC == -1)
                            {
                                s2 = othcur + "  " + Common.FormatAmountReport(vouc.Entries[i].CurAmount / oth).Replace(',', ' ');
                                s4 = oth.ToString("N2").Replace(',', ' ');
                            }

                            if (vouc.Entries[i].DC == 1)
                            {
                                s5 = Model.Cur + "  " + vouc.Entries[i].CurAmount.ToString("N2").Replace(',', ' ');
                                drcurt = drcurt + vouc.Entries[i].CurAmount;
                            }
                            else if (vouc.Entries[i].DC == -1)
                            {
                                s6 = Model.Cur + "  " + vouc.Entries[i].CurAmount.ToString("N2").Replace(',', ' ');
                                crcurt = crcurt + vouc.Entries[i].CurAmount;
                            }



                            sb.AppendFormat(",,{0},{1},{4},{6},{2},{5},{7},{3},", Helper.CsvField(vouc.Entries[i].AcctName), Helper.CsvField(vouc.Entries[i].Desc), s5, s6, s1, s2, s3, s4);
                            sb.Append("\n");
                        }
                    }

                    s1 = "";
                    s2 = "";
                    s3 = "";
                    s4 = "";
                    // For a bill in the system currency, the foreign and rate cells of the totals
                    // row stay empty and only the two local totals appear.
                    if (haveoth == true)
                    {
                        s1 = othcur + "  " + (drcurt / oth).ToString("N2").Replace(',', ' ');
                        s2 = othcur + "  " + (crcurt / oth).ToString("N2").Replace(',', ' ');
                        s3 = oth.ToString("N2").Replace(',', ' ');
                        s4 = oth.ToString("N2").Replace(',', ' ');
                    }
                    sb.AppendFormat(",,,,{2},{4},{0},{3},{5},{1},", Model.Cur + "  " + drcurt.ToString("N2").Replace(',', ' '), Model.Cur + "  " + crcurt.ToString("N2").Replace(',', ' '), s1, s2, s3, s4);
                    sb.Append("\n");
                    sb.Append("\n");
                }
            }

            // Cash invoices, the inv rows whose fidbe is -1, use the twelve-column header with the
            // salesman column.
            if (Model.invoCash != null)
            {

                sb.Append("\n");
                sb.Append(Resources.Report.InvCash);
                sb.Append("\n");

                //表头
                sb.Append(Resources.Report.TransDate + "," + Resources.Report.TransNo + "," + Resources.Report.Item + "," + Resources.Report.Description + "," + Resources.Report.Dr + Resources.Report.FCurr + "," + Resources.Report.CurrRate + "," +
                    Resources.Report.Dr + Resources.Report.LCurr + "," + Resources.Report.Cr + Resources.Report.FCurr + "," + Resources.Report.CurrRate + "," +
                    Resources.Report.Cr + Resources.Report.LCurr + "," + Resources.Report.Project + "," + Resources.Report.Salesman);
                sb.Append("\n");

                // The cash-invoice list holds only vouchers that survived the null check and the
                // fidbe test during classification.
                foreach (Voucher voucher in Model.invoCash)
                {
                    var vouc = voucher;
                    var drcurt = new decimal(0);
                    var crcurt = new decimal(0);

                    var s1 = "";
                    var s2 = "";
                    var s3 = "";
                    var s4 = "";
                    var s5 = "";
                    var s6 = "";


                    SQLGetData getdata = new SQLGetData();
                    DataTable dtt = getdata.Bill(idab, vouc.NoVoucher);

                    Boolean haveoth = false;
                    // The bill currency is read from the same first row as the rate, so both
                    // always describe the same bill record.
                    if (dtt.Rows[0]["fcur"].ToString() != Model.Cur)
                    {
                        haveoth = true;
                    }
                    var oth = Convert.ToDecimal(dtt.Rows[0]["frate"]);
                    var othcur = dtt.Rows[0]["fcur"].ToString();


                    if (vouc.Entries.Count > 0)
                    {
                        if (haveoth == true && vouc.Entries[0].DC == 1)
                        {
                            // Foreign cells carry the bill currency code, not the system code.
                            // Local cells carry Model.Cur, so one row can show two different
                            // codes.
                            s1 = othcur + "  " + Common.FormatAmountReport(vouc.Entries[0].CurAmount / oth).Replace(',', ' ');
                            s3 = oth.ToString("N2").Replace(',', ' ');
                        }

                        if (haveoth == true && vouc.Entries[0].DC == -1)
                        {
                            s2 = othcur + "  " + Common.FormatAmountReport(vouc.Entries[0].CurAmount / oth).Replace(',', ' ');
                            s4 = oth.ToString("N2").Replace(',', ' ');
                        }

                        if (vouc.Entries[0].DC == 1)
                        {
                            s5 = Model.Cur + "  " + vouc.Entries[0].CurAmount.ToString("N2").Replace(',', ' ');
                            drcurt = drcurt + vouc.Entries[0].CurAmount;
                        }
                        else if (vouc.Entries[0].DC == -1)
                        {
                            s6 = Model.Cur + "  " + vouc.Entries[0].CurAmount.ToString("N2").Replace(',', ' ');
                            crcurt = crcurt + vouc.Entries[0].CurAmount;

                        }

                        // Same twelve-cell layout as the customer-invoice section, with EmpName as
                        // the last cell of the first row.
                        sb.AppendFormat("{0},{1},{2},{3},{8},{10},{4},{9},{11},{5},{6},{7}", vouc.Date.ToShortDateString(), Helper.CsvField(vouc.NoVoucher), Helper.CsvField(vouc.Entries[0].AcctName),
                        Helper.CsvField(vouc.Entries[0].Desc), s5, s6, Helper.CsvField(vouc.ProjName), Helper.CsvField(vouc.EmpName), s1, s2, s3, s4);
                        sb.Append("\n");
                        for (int i = 1; i < vouc.Entries.Count; i++)
                        {
                            s1 = "";
                            s2 = "";
                            s3 = "";
                            s4 = "";
                            s5 = "";
                            s6 = "";

                            if (haveoth == true && vouc.Entries[i].DC == 1)
                            {
                                s1 = othcur + "  " + Common.FormatAmountReport(vouc.Entries[i].CurAmount / oth).Replace(',', ' ');
                                s3 = oth.ToString("N2").Replace(',', ' ');
                            }

                            if (haveoth == true && vouc.Entries[i].DC == -1)
                            {
                                s2 = othcur + "  " + Common.FormatAmountReport(vouc.Entries[i].CurAmount / oth).Replace(',', ' ');
                                s4 = oth.ToString("N2").Replace(',', ' ');
                            }

                            if (vouc.Entries[i].DC == 1)
                            {
                                s5 = Model.Cur + "  " + vouc.Entries[i].CurAmount.ToString("N2").Replace(',', ' ');
                                // With entries of 300 Dr and 100 and 200 Cr, drcurt ends at 300
                                // and crcurt at 300, and the totals row shows both.
                                drcurt = drcurt + vouc.Entries[i].CurAmount;
                            }
                            else if (vouc.Entries[i].DC == -1)
                            {
                                s6 = Model.Cur + "  " + vouc.Entries[i].CurAmount.ToString("N2").Replace(',', ' ');
                                crcurt = crcurt + vouc.Entries[i].CurAmount;
                            }



                            sb.AppendFormat(",,{0},{1},{4},{6},{2},{5},{7},{3},", Helper.CsvField(vouc.Entries[i].AcctName), Helper.CsvField(vouc.Entries[i].Desc), s5, s6, s1, s2, s3, s4);
                            sb.Append("\n");
                        }
                    }

                    s1 = "";
                    s2 = "";
                    s3 = "";
                    s4 = "";
                    if (haveoth == true)
                    {
                        // Totals are divided by the single bill rate, which is valid because every
                        // entry of the voucher was converted with that same rate.
                        s1 = othcur + "  " + (drcurt / oth).ToString("N2").Replace(',', ' ');
                        s2 = othcur + "  " + (crcurt / oth).ToString("N2").Replace(',', ' ');
                        s3 = oth.ToString("N2").Replace(',', ' ');
                        s4 = oth.ToString("N2").Replace(',', ' ');
                    }
                    sb.AppendFormat(",,,,{2},{4},{0},{3},{5},{1},", Model.Cur + "  " + drcurt.ToString("N2").Replace(',', ' '), Model.Cur + "  " + crcurt.ToString("N2").Replace(',', ' '), s1, s2, s3, s4);
                    sb.Append("\n");
                    sb.Append("\n");
                }
            }

            // Supplier purchases use the twelve-column header, with a purchaser column in place of
            // the salesman. It is filled from the same EmpName property.
            if (Model.purSupp != null)
            {

                sb.Append("\n");
                sb.Append(Resources.Report.PurSupp);
                sb.Append("\n");

                //表头
                sb.Append(Resources.Report.TransDate + "," + Resources.Report.TransNo + "," + Resources.Report.Item + "," + Resources.Report.Description + "," + Resources.Report.Dr + Resources.Report.FCurr + "," + Resources.Report.CurrRate + "," +
                    Resources.Report.Dr + Resources.Report.LCurr + "," + Resources.Report.Cr + Resources.Report.FCurr + "," + Resources.Report.CurrRate + "," +
                    Resources.Report.Cr + Resources.Report.LCurr + "," + Resources.Report.Project + "," + Resources.Report.Purchaser);
                sb.Append("\n");

                // Purchase vouchers appear here only for pur rows whose fidbe is not -1; cash
                // purchases go to their own section further down.
                foreach (Voucher voucher in Model.purSupp)
                {
                    var vouc = voucher;
                    var drcurt = new decimal(0);
                    var crcurt = new decimal(0);

                    var s1 = "";
                    var s2 = "";
                    var s3 = "";
                    var s4 = "";
                    var s5 = "";
                    var s6 = "";


                    SQLGetData getdata = new SQLGetData();
                    // The Bill lookup runs inside the loop, so a section with n vouchers issues n
                    // queries.
                    DataTable dtt = getdata.Bill(idab, vouc.NoVoucher);

                    Boolean haveoth = false;
                    if (dtt.Rows[0]["fcur"].ToString() != Model.Cur)
                    {
                        haveoth = true;
                    }
                    // Convert.ToDecimal accepts a numeric or string frate value, but a DBNull
                    // value throws InvalidCastException.
                    var oth = Convert.ToDecimal(dtt.Rows[0]["frate"]);
                    var othcur = dtt.Rows[0]["fcur"].ToString();


                    if (vouc.Entries.Count > 0)
                    {
                        if (haveoth == true && vouc.Entries[0].DC == 1)
                        {
                            s1 = othcur + "  " + Common.FormatAmountReport(vouc.Entries[0].CurAmount / oth).Replace(',', ' ');
                            s3 = oth.ToString("N2").Replace(',', ' ');
                        }

                        if (haveoth == true && vouc.Entries[0].DC == -1)
                        {
                            s2 = othcur + "  " + Common.FormatAmountReport(vouc.Entries[0].CurAmount / oth).Replace(',', ' ');
                            s4 = oth.ToString("N2").Replace(',', ' ');
                        }

                        if (vouc.Entries[0].DC == 1)
                        {
                            s5 = Model.Cur + "  " + vouc.Entries[0].CurAmount.ToString("N2").Replace(',', ' ');
                            drcurt = drcurt + vouc.Entries[0].CurAmount;
                        }
                        else if (vouc.Entries[0].DC == -1)
                        {
                            s6 = Model.Cur + "  " + vouc.Entries[0].CurAmount.ToString("N2").Replace(',', ' ');
                            crcurt = crcurt + vouc.Entries[0].CurAmount;

                        }

                        // Argument 7 fills the purchaser cell from EmpName. Swapping the argument
                        // order would move amounts under the wrong header captions.
                        sb.AppendFormat("{0},{1},{2},{3},{8},{10},{4},{9},{11},{5},{6},{7}", vouc.Date.ToShortDateString(), Helper.CsvField(vouc.NoVoucher), Helper.CsvField(vouc.Entries[0].AcctName),
                        Helper.CsvField(vouc.Entries[0].Desc), s5, s6, Helper.CsvField(vouc.ProjName), Helper.CsvField(vouc.EmpName), s1, s2, s3, s4);
                        sb.Append("\n");
                        for (int i = 1; i < vouc.Entries.Count; i++)
                        {
                            s1 = "";
                            s2 = "";
                            s3 = "";
                            s4 = "";
                            s5 = "";
                            s6 = "";

                            if (haveoth == true && vouc.Entries[i].DC == 1)
                            {
                                s1 = othcur + "  " + Common.FormatAmountReport(vouc.Entries[i].CurAmount / oth).Replace(',', ' ');
                                s3 = oth.ToString("N2").Replace(',', ' ');
                            }

                            if (haveoth == true && vouc.Entries[i].DC == -1)
                            {
                                s2 = othcur + "  " + Common.FormatAmountReport(vouc.Entries[i].CurAmount / oth).Replace(',', ' ');
                                s4 = oth.ToString("N2").Replace(',', ' ');
                            }

                            if (vouc.Entries[i].DC == 1)
                            {
                                s5 = Model.Cur + "  " + vouc.Entries[i].CurAmount.ToString("N2").Replace(',', ' ');
                                // Only DC values of exactly 1 and -1 add to the totals, so an
                                // entry with any other DC shows on its row with empty amount
                                // cells.
                                drcurt = drcurt + vouc.Entries[i].CurAmount;
                            }
                            else if (vouc.Entries[i].DC == -1)
                            {
                                s6 = Model.Cur + "  " + vouc.Entries[i].CurAmount.ToString("N2").Replace(',', ' ');
                                crcurt = crcurt + vouc.Entries[i].CurAmount;
                            }



                            sb.AppendFormat(",,{0},{1},{4},{6},{2},{5},{7},{3},", Helper.CsvField(vouc.Entries[i].AcctName), Helper.CsvField(vouc.Entries[i].Desc), s5, s6, s1, s2, s3, s4);
                            sb.Append("\n");
                        }
                    }

                    s1 = "";
                    s2 = "";
                    s3 = "";
                    s4 = "";
                    if (haveoth == true)
                    {
                        // With a Cr total of 0 on a foreign bill, the foreign Cr total still
                        // prints, as 0.00 after the currency code.
                        s1 = othcur + "  " + (drcurt / oth).ToString("N2").Replace(',', ' ');
                        s2 = othcur + "  " + (crcurt / oth).ToString("N2").Replace(',', ' ');
                        s3 = oth.ToString("N2").Replace(',', ' ');
                        s4 = oth.ToString("N2").Replace(',', ' ');
                    }
                    sb.AppendFormat(",,,,{2},{4},{0},{3},{5},{1},", Model.Cur + "  " + drcurt.ToString("N2").Replace(',', ' '), Model.Cur + "  " + crcurt.ToString("N2").Replace(',', ' '), s1, s2, s3, s4);
                    sb.Append("\n");
                    sb.Append("\n");
                }
            }

            // Supplier payments use the eleven-column header with no purchaser column.
            if (Model.paySupp != null)
            {

                sb.Append("\n");
                sb.Append(Resources.Report.PaySupp);
                sb.Append("\n");

                //表头
                sb.Append(Resources.Report.TransDate + "," + Resources.Report.TransNo + "," + Resources.Report.Item + "," + Resources.Report.Description + "," + Resources.Report.Dr + Resources.Report.FCurr + "," + Resources.Report.CurrRate + "," +
                    Resources.Report.Dr + Resources.Report.LCurr + "," + Resources.Report.Cr + Resources.Report.FCurr + "," + Resources.Report.CurrRate + "," +
                    Resources.Report.Cr + Resources.Report.LCurr + "," + Resources.Report.Project);
                sb.Append("\n");

                // Vouchers here come from pay rows of any fidbe value, since that branch has no
                // fidbe test.
                foreach (Voucher voucher in Model.paySupp)
                {
                    var vouc = voucher;
                    var drcurt = new decimal(0);
                    var crcurt = new decimal(0);

                    var s1 = "";
                    var s2 = "";
                    var s3 = "";
                    var s4 = "";
                    var s5 = "";
                    var s6 = "";


                    SQLGetData getdata = new SQLGetData();
                    DataTable dtt = getdata.Bill(idab, vouc.NoVoucher);

                    Boolean haveoth = false;
                    // When the bill currency matches the system currency, the rate is still read
                    // but the foreign and rate cells stay empty.
                    if (dtt.Rows[0]["fcur"].ToString() != Model.Cur)
                    {
                        haveoth = true;
                    }
                    var oth = Convert.ToDecimal(dtt.Rows[0]["frate"]);
                    var othcur = dtt.Rows[0]["fcur"].ToString();


                    if (vouc.Entries.Count > 0)
                    {
                        if (haveoth == true && vouc.Entries[0].DC == 1)
                        {
                            // For example, a payment entry of 1000 at a rate of 8 shows 125 in the
                            // foreign Dr cell and 8.00 in the rate cell beside it.
                            s1 = othcur + "  " + Common.FormatAmountReport(vouc.Entries[0].CurAmount / oth).Replace(',', ' ');
                            s3 = oth.ToString("N2").Replace(',', ' ');
                        }

                        if (haveoth == true && vouc.Entries[0].DC == -1)
                        {
                            s2 = othcur + "  " + Common.FormatAmountReport(vouc.Entries[0].CurAmount / oth).Replace(',', ' ');
                            s4 = oth.ToString("N2").Replace(',', ' ');
                        }

                        if (vouc.Entries[0].DC == 1)
                        {
                            s5 = Model.Cur + "  " + vouc.Entries[0].CurAmount.ToString("N2").Replace(',', ' ');
                            drcurt = drcurt + vouc.Entries[0].CurAmount;
                        }
                        else if (vouc.Entries[0].DC == -1)
                        {
                            s6 = Model.Cur + "  " + vouc.Entries[0].CurAmount.ToString("N2").Replace(',', ' ');
                            crcurt = crcurt + vouc.Entries[0].CurAmount;

                        }

                        // Eleven cells: date, number, item, description, the six amount cells,
                        // then project.
                        sb.AppendFormat("{0},{1},{2},{3},{7},{9},{4},{8},{10},{5},{6}", vouc.Date.ToShortDateString(), Helper.CsvField(vouc.NoVoucher), Helper.CsvField(vouc.Entries[0].AcctName),
                        Helper.CsvField(vouc.Entries[0].Desc), s5, s6, Helper.CsvField(vouc.ProjName), s1, s2, s3, s4);
                        sb.Append("\n");
                        for (int i = 1; i < vouc.Entries.Count; i++)
                        {
                            s1 = "";
                            s2 = "";
                            s3 = "";
                            s4 = "";
                            s5 = "";
                            s6 = "";

                            if (haveoth == true && vouc.Entries[i].DC == 1)
                            {
                                s1 = othcur + "  " + Common.FormatAmountReport(vouc.Entries[i].CurAmount / oth).Replace(',', ' ');
                                s3 = oth.ToString("N2").Replace(',', ' ');
                            }

                            if (haveoth == true && vouc.Entries[i].DC == -1)
                            {
                                s2 = othcur + "  " + Common.FormatAmountReport(vouc.Entries[i].CurAmount / oth).Replace(',', ' ');
                                s4 = oth.ToString("N2").Replace(',', ' ');
                            }

                            if (vouc.Entries[i].DC == 1)
                            {
                                s5 = Model.Cur + "  " + vouc.Entries[i].CurAmount.ToString("N2").Replace(',', ' ');
                                drcurt = drcurt + vouc.Entries[i].CurAmount;
                            }
                            else if (vouc.Entries[i].DC == -1)
                            {
                                s6 = Model.Cur + "  " + vouc.Entries[i].CurAmount.ToString("N2").Replace(',', ' ');
                                crcurt = crcurt + vouc.Entries[i].CurAmount;
                            }



                            // Every continuation row ends with a trailing comma, which leaves an
                            // empty project cell.
                            sb.AppendFormat(",,{0},{1},{4},{6},{2},{5},{7},{3},", Helper.CsvField(vouc.Entries[i].AcctName), Helper.CsvField(vouc.Entries[i].Desc), s5, s6, s1, s2, s3, s4);
                            sb.Append("\n");
                        }
                    }

                    s1 = "";
                    s2 = "";
                    s3 = "";
                    s4 = "";
                    if (haveoth == true)
                    {
                        // The foreign totals do not depend on DC values other than 1 and -1,
                        // because only those entries ever reached drcurt or crcurt.
                        s1 = othcur + "  " + (drcurt / oth).ToString("N2").Replace(',', ' ');
                        s2 = othcur + "  " + (crcurt / oth).ToString("N2").Replace(',', ' ');
                        s3 = oth.ToString("N2").Replace(',', ' ');
                        s4 = oth.ToString("N2").Replace(',', ' ');
                    }
                    sb.AppendFormat(",,,,{2},{4},{0},{3},{5},{1},", Model.Cur + "  " + drcurt.ToString("N2").Replace(',', ' '), Model.Cur + "  " + crcurt.ToString("N2").Replace(',', ' '), s1, s2, s3, s4);
                    sb.Append("\n");
                    sb.Append("\n");
                }
            }

            // Cash purchases, the pur rows whose fidbe is -1, use the twelve-column header with
            // the purchaser column.
            if (Model.purCash != null)
            {

                sb.Append("\n");
                sb.Append(Resources.Report.PurCash);
                sb.Append("\n");

                //表头
                sb.Append(Resources.Report.TransDate + "," + Resources.Report.TransNo + "," + Resources.Report.Item + "," + Resources.Report.Description + "," + Resources.Report.Dr + Resources.Report.FCurr + "," + Resources.Report.CurrRate + "," +
                    Resources.Report.Dr + Resources.Report.LCurr + "," + Resources.Report.Cr + Resources.Report.FCurr + "," + Resources.Report.CurrRate + "," +
                    Resources.Report.Cr + Resources.Report.LCurr + "," + Resources.Report.Project + "," + Resources.Report.Purchaser);
                sb.Append("\n");

                // Each cash purchase is written as a block even if it has no entries; in that case
                // only a zero totals row appears.
                foreach (Voucher voucher in Model.purCash)
                {
                    var vouc = voucher;
                    var drcurt = new decimal(0);
                    var crcurt = new decimal(0);

                    var s1 = "";
                    var s2 = "";
                    var s3 = "";
                    var s4 = "";
                    var s5 = "";
                    var s6 = "";


                    SQLGetData getdata = new SQLGetData();
                    DataTable dtt = getdata.Bill(idab, vouc.NoVoucher);

                    Boolean haveoth = false;
                    if (dtt.Rows[0]["fcur"].ToString() != Model.Cur)
                    {
                        haveoth = true;
                    }
                    // The rate from the bill is used for every entry, so entries with their own
                    // Rate values are still converted at this single rate.
                    var oth = Convert.ToDecimal(dtt.Rows[0]["frate"]);
                    var othcur = dtt.Rows[0]["fcur"].ToString();


                    if (vouc.Entries.Count > 0)
                    {
                        if (haveoth == true && vouc.Entries[0].DC == 1)
                        {
                            s1 = othcur + "  " + Common.FormatAmountReport(vouc.Entries[0].CurAmount / oth).Replace(',', ' ');
                            s3 = oth.ToString("N2").Replace(',', ' ');
                        }

                        if (haveoth == true && vouc.Entries[0].DC == -1)
                        {
                            s2 = othcur + "  " + Common.FormatAmountReport(vouc.Entries[0].CurAmount / oth).Replace(',', ' ');
                            s4 = oth.ToString("N2").Replace(',', ' ');
                        }

                        if (vouc.Entries[0].DC == 1)
                        {
                            s5 = Model.Cur + "  " + vouc.Entries[0].CurAmount.ToString("N2").Replace(',', ' ');
                            drcurt = drcurt + vouc.Entries[0].CurAmount;
                        }
                        else if (vouc.Entries[0].DC == -1)
                        {
                            s6 = Model.Cur + "  " + vouc.Entries[0].CurAmount.ToString("N2").Replace(',', ' ');
                            crcurt = crcurt + vouc.Entries[0].CurAmount;

                        }

                        // The first row fills the purchaser cell from EmpName, the same property
                        // the invoice sections use for the salesman.
                        sb.AppendFormat("{0},{1},{2},{3},{8},{10},{4},{9},{11},{5},{6},{7}", vouc.Date.ToShortDateString(), Helper.CsvField(vouc.NoVoucher), Helper.CsvField(vouc.Entries[0].AcctName),
                        Helper.CsvField(vouc.Entries[0].Desc), s5, s6, Helper.CsvField(vouc.ProjName), Helper.CsvField(vouc.EmpName), s1, s2, s3, s4);
                        sb.Append("\n");
                        for (int i = 1; i < vouc.Entries.Count; i++)
                        {
                            s1 = "";
                            s2 = "";
                            s3 = "";
                            s4 = "";
                            s5 = "";
                            s6 = "";

                            if (haveoth == true && vouc.Entries[i].DC == 1)
                            {
                                s1 = othcur + "  " + Common.FormatAmountReport(vouc.Entries[i].CurAmount / oth).Replace(',', ' ');
                                s3 = oth.ToString("N2").Replace(',', ' ');
                            }

                            if (haveoth == true && vouc.Entries[i].DC == -1)
                            {
                                s2 = othcur + "  " + Common.FormatAmountReport(vouc.Entries[i].CurAmount / oth).Replace(',', ' ');
                                s4 = oth.ToString("N2").Replace(',', ' ');
                            }

                            if (vouc.Entries[i].DC == 1)
                            {
                                s5 = Model.Cur + "  " + vouc.Entries[i].CurAmount.ToString("N2").Replace(',', ' ');
                                drcurt = drcurt + vouc.Entries[i].CurAmount;
                            }
                            else if (vouc.Entries[i].DC == -1)
                            {
                                s6 = Model.Cur + "  " + vouc.Entries[i].CurAmount.ToString("N2").Replace(',', ' ');
                                crcurt = crcurt + vouc.Entries[i].CurAmount;
                            }



                            sb.AppendFormat(",,{0},{1},{4},{6},{2},{5},{7},{3},", Helper.CsvField(vouc.Entries[i].AcctName), Helper.CsvField(vouc.Entries[i].Desc), s5, s6, s1, s2, s3, s4);
                            sb.Append("\n");
                        }
                    }

                    s1 = "";
                    s2 = "";
                    s3 = "";
                    s4 = "";
                    if (haveoth == true)
                    {
                        // For example, a Dr total of 450 at a rate of 4.5 prints 100.00 as the
                        // foreign Dr total.
                        s1 = othcur + "  " + (drcurt / oth).ToString("N2").Replace(',', ' ');
                        s2 = othcur + "  " + (crcurt / oth).ToString("N2").Replace(',', ' ');
                        s3 = oth.ToString("N2").Replace(',', ' ');
                        s4 = oth.ToString("N2").Replace(',', ' ');
                    }
                    sb.AppendFormat(",,,,{2},{4},{0},{3},{5},{1},", Model.Cur + "  " + drcurt.ToString("N2").Replace(',', ' '), Model.Cur + "  " + crcurt.ToString("N2").Replace(',', ' '), s1, s2, s3, s4);
                    sb.Append("\n");
                    sb.Append("\n");
                }
            }

            // Vendor expenses, the exp rows whose fidbe is not -1, use the eleven-column header.
            if (Model.expVen != null)
            {

                sb.Append("\n");
                sb.Append(Resources.Report.ExpVen);
                sb.Append("\n");

                //表头
                sb.Append(Resources.Report.TransDate + "," + Resources.Report.TransNo + "," + Resources.Report.Item + "," + Resources.Report.Description + "," + Resources.Report.Dr + Resources.Report.FCurr + "," + Resources.Report.CurrRate + "," +
                    Resources.Report.Dr + Resources.Report.LCurr + "," + Resources.Report.Cr + Resources.Report.FCurr + "," + Resources.Report.CurrRate + "," +
                    Resources.Report.Cr + Resources.Report.LCurr + "," + Resources.Report.Project);
                sb.Append("\n");

                // Vouchers are written in the order GetTS returned their rows; nothing here sorts
                // them.
                foreach (Voucher voucher in Model.expVen)
                {
                    var vouc = voucher;
                    var drcurt = new decimal(0);
                    var crcurt = new decimal(0);

                    var s1 = "";
                    var s2 = "";
                    var s3 = "";
                    var s4 = "";
                    var s5 = "";
                    var s6 = "";


                    SQLGetData getdata = new SQLGetData();
                    DataTable dtt = getdata.Bill(idab, vouc.NoVoucher);

                    Boolean haveoth = false;
                    if (dtt.Rows[0]["fcur"].ToString() != Model.Cur)
                    {
                        haveoth = true;
                    }
                    // Both the rate and the currency come from the first bill row; any further
                    // rows returned by Bill are ignored.
                    var oth = Convert.ToDecimal(dtt.Rows[0]["frate"]);
                    var othcur = dtt.Rows[0]["fcur"].ToString();


                    if (vouc.Entries.Count > 0)
                    {
                        if (haveoth == true && vouc.Entries[0].DC == 1)
                        {
                            s1 = othcur + "  " + Common.FormatAmountReport(vouc.Entries[0].CurAmount / oth).Replace(',', ' ');
                            s3 = oth.ToString("N2").Replace(',', ' ');
                        }

                        if (haveoth == true && vouc.Entries[0].DC == -1)
                        {
                            s2 = othcur + "  " + Common.FormatAmountReport(vouc.Entries[0].CurAmount / oth).Replace(',', ' ');
                            s4 = oth.ToString("N2").Replace(',', ' ');
                        }

                        if (vouc.Entries[0].DC == 1)
                        {
                            s5 = Model.Cur + "  " + vouc.Entries[0].CurAmount.ToString("N2").Replace(',', ' ');
                            drcurt = drcurt + vouc.Entries[0].CurAmount;
                        }
                        else if (vouc.Entries[0].DC == -1)
                        {
                            s6 = Model.Cur + "  " + vouc.Entries[0].CurAmount.ToString("N2").Replace(',', ' ');
                            crcurt = crcurt + vouc.Entries[0].CurAmount;

                        }

                        // The project cell of the first row comes from the voucher's ProjName
                        // through Helper.CsvField, like the item and description cells.
                        sb.AppendFormat("{0},{1},{2},{3},{7},{9},{4},{8},{10},{5},{6}", vouc.Date.ToShortDateString(), Helper.CsvField(vouc.NoVoucher), Helper.CsvField(vouc.Entries[0].AcctName),
                        Helper.CsvField(vouc.Entries[0].Desc), s5, s6, Helper.CsvField(vouc.ProjName), s1, s2, s3, s4);
                        sb.Append("\n");
                        for (int i = 1; i < vouc.Entries.Count; i++)
                        {
                            s1 = "";
                            s2 = "";
                            s3 = "";
                            s4 = "";
                            s5 = "";
                            s6 = "";

                            if (haveoth == true && vouc.Entries[i].DC == 1)
                            {
                                s1 = othcur + "  " + Common.FormatAmountReport(vouc.Entries[i].CurAmount / oth).Replace(',', ' ');
                                s3 = oth.ToString("N2").Replace(',', ' ');
                            }

                            if (haveoth == true && vouc.Entries[i].DC == -1)
                            {
                                s2 = othcur + "  " + Common.FormatAmountReport(vouc.Entries[i].CurAmount / oth).Replace(',', ' ');
                                s4 = oth.ToString("N2").Replace(',', ' ');
                            }

                            if (vouc.Entries[i].DC == 1)
                            {
                                s5 = Model.Cur + "  " + vouc.Entries[i].CurAmount.ToString("N2").Replace(',', ' ');
                                drcurt = drcurt + vouc.Entries[i].CurAmount;
                            }
                            else if (vouc.Entries[i].DC == -1)
                            {
                                s6 = Model.Cur + "  " + vouc.Entries[i].CurAmount.ToString("N2").Replace(',', ' ');
                                crcurt = crcurt + vouc.Entries[i].CurAmount;
                            }



                            sb.AppendFormat(",,{0},{1},{4},{6},{2},{5},{7},{3},", Helper.CsvField(vouc.Entries[i].AcctName), Helper.CsvField(vouc.Entries[i].Desc), s5, s6, s1, s2, s3, s4);
                            sb.Append("\n");
                        }
                    }

                    s1 = "";
                    s2 = "";
                    s3 = "";
                    s4 = "";
                    if (haveoth == true)
                    {
                        // With rate 3 and totals of 90 on each side, both foreign totals print
                        // 30.00, and both rate cells print 3.00.
                        s1 = othcur + "  " + (drcurt / oth).ToString("N2").Replace(',', ' ');
                        s2 = othcur + "  " + (crcurt / oth).ToString("N2").Replace(',', ' ');
                        s3 = oth.ToString("N2").Replace(',', ' ');
                        s4 = oth.ToString("N2").Replace(',', ' ');
                    }
                    sb.AppendFormat(",,,,{2},{4},{0},{3},{5},{1},", Model.Cur + "  " + drcurt.ToString("N2").Replace(',', ' '), Model.Cur + "  " + crcurt.ToString("N2").Replace(',', ' '), s1, s2, s3, s4);
                    sb.Append("\n");
                    sb.Append("\n");
                }
            }

            // Vendor payments, the payexp rows, use the eleven-column header.
            if (Model.payVen != null)
            {

                sb.Append("\n");
                sb.Append(Resources.Report.PayVen);
                sb.Append("\n");

                //表头
                sb.Append(Resources.Report.TransDate + "," + Resources.Report.TransNo + "," + Resources.Report.Item + "," + Resources.Report.Description + "," + Resources.Report.Dr + Resources.Report.FCurr + "," + Resources.Report.CurrRate + "," +
                    Resources.Report.Dr + Resources.Report.LCurr + "," + Resources.Report.Cr + Resources.Report.FCurr + "," + Resources.Report.CurrRate + "," +
                    Resources.Report.Cr + Resources.Report.LCurr + "," + Resources.Report.Project);
                sb.Append("\n");

                // The loop body is the same per-voucher block as in the other eleven-column
                // sections; only the list it walks differs.
                foreach (Voucher voucher in Model.payVen)
                {
                    var vouc = voucher;
                    var drcurt = new decimal(0);
                    var crcurt = new decimal(0);

                    var s1 = "";
                    var s2 = "";
                    var s3 = "";
                    var s4 = "";
                    var s5 = "";
                    var s6 = "";


                    SQLGetData getdata = new SQLGetData();
                    DataTable dtt = getdata.Bill(idab, vouc.NoVoucher);

                    Boolean haveoth = false;
                    if (dtt.Rows[0]["fcur"].ToString() != Model.Cur)
                    {
                        haveoth = true;
                    }
                    // A zero rate only matters when the bill is in another currency. A
                    // local-currency bill with rate 0 never reaches the divisions.
                    var oth = Convert.ToDecimal(dtt.Rows[0]["frate"]);
                    var othcur = dtt.Rows[0]["fcur"].ToString();


                    if (vouc.Entries.Count > 0)
                    {
                        if (haveoth == true && vouc.Entries[0].DC == 1)
                        {
                            s1 = othcur + "  " + Common.FormatAmountReport(vouc.Entries[0].CurAmount / oth).Replace(',', ' ');
                            s3 = oth.ToString("N2").Replace(',', ' ');
                        }

                        if (haveoth == true && vouc.Entries[0].DC == -1)
                        {
                            s2 = othcur + "  " + Common.FormatAmountReport(vouc.Entries[0].CurAmount / oth).Replace(',', ' ');
                            s4 = oth.ToString("N2").Replace(',', ' ');
                        }

                        if (vouc.Entries[0].DC == 1)
                        {
                            s5 = Model.Cur + "  " + vouc.Entries[0].CurAmount.ToString("N2").Replace(',', ' ');
                            drcurt = drcurt + vouc.Entries[0].CurAmount;
                        }
                        else if (vouc.Entries[0].DC == -1)
                        {
                            s6 = Model.Cur + "  " + vouc.Entries[0].CurAmount.ToString("N2").Replace(',', ' ');
                            crcurt = crcurt + vouc.Entries[0].CurAmount;

                        }

                        // Item and description go through Helper.CsvField, while amount cells rely
                        // on the comma replacement instead.
                        sb.AppendFormat("{0},{1},{2},{3},{7},{9},{4},{8},{10},{5},{6}", vouc.Date.ToShortDateString(), Helper.CsvField(vouc.NoVoucher), Helper.CsvField(vouc.Entries[0].AcctName),
                        Helper.CsvField(vouc.Entries[0].Desc), s5, s6, Helper.CsvField(vouc.ProjName), s1, s2, s3, s4);
                        sb.Append("\n");
                        for (int i = 1; i < vouc.Entries.Count; i++)
                        {
                            s1 = "";
                            s2 = "";
                            s3 = "";
                            s4 = "";
                            s5 = "";
                            s6 = "";

                            if (haveoth == true && vouc.Entries[i].DC == 1)
                            {
                                s1 = othcur + "  " + Common.FormatAmountReport(vouc.Entries[i].CurAmount / oth).Replace(',', ' ');
                                s3 = oth.ToString("N2").Replace(',', ' ');
                            }

                            if (haveoth == true && vouc.Entries[i].DC == -1)
                            {
                                s2 = othcur + "  " + Common.FormatAmountReport(vouc.Entries[i].CurAmount / oth).Replace(',', ' ');
                                s4 = oth.ToString("N2").Replace(',', ' ');
                            }

                            if (vouc.Entries[i].DC == 1)
                            {
                                s5 = Model.Cur + "  " + vouc.Entries[i].CurAmount.ToString("N2").Replace(',', ' ');
                                drcurt = drcurt + vouc.Entries[i].CurAmount;
                            }
                            else if (vouc.Entries[i].DC == -1)
                            {
                                s6 = Model.Cur + "  " + vouc.Entries[i].CurAmount.ToString("N2").Replace(',', ' ');
                                crcurt = crcurt + vouc.Entries[i].CurAmount;
                            }



                            sb.AppendFormat(",,{0},{1},{4},{6},{2},{5},{7},{3},", Helper.CsvField(vouc.Entries[i].AcctName), Helper.CsvField(vouc.Entries[i].Desc), s5, s6, s1, s2, s3, s4);
                            sb.Append("\n");
                        }
                    }

                    s1 = "";
                    s2 = "";
                    s3 = "";
                    s4 = "";
                    if (haveoth == true)
                    {
                        // The foreign totals use the bill currency code as a prefix, so a blank
                        // fcur value would leave only the two spaces before the number.
                        s1 = othcur + "  " + (drcurt / oth).ToString("N2").Replace(',', ' ');
                        s2 = othcur + "  " + (crcurt / oth).ToString("N2").Replace(',', ' ');
                        s3 = oth.ToString("N2").Replace(',', ' ');
                        s4 = oth.ToString("N2").Replace(',', ' ');
                    }
                    sb.AppendFormat(",,,,{2},{4},{0},{3},{5},{1},", Model.Cur + "  " + drcurt.ToString("N2").Replace(',', ' '), Model.Cur + "  " + crcurt.ToString("N2").Replace(',', ' '), s1, s2, s3, s4);
                    sb.Append("\n");
                    sb.Append("\n");
                }
            }

            // Cash expenses, the exp rows whose fidbe is -1, come last in the body and use the
            // eleven-column header.
            if (Model.expCash != null)
            {

                sb.Append("\n");
                sb.Append(Resources.Report.ExpCash);
                sb.Append("\n");

                //表头
                sb.Append(Resources.Report.TransDate + "," + Resources.Report.TransNo + "," + Resources.Report.Item + "," + Resources.Report.Description + "," + Resources.Report.Dr + Resources.Report.FCurr + "," + Resources.Report.CurrRate + "," +
                    Resources.Report.Dr + Resources.Report.LCurr + "," + Resources.Report.Cr + Resources.Report.FCurr + "," + Resources.Report.CurrRate + "," +
                    Resources.Report.Cr + Resources.Report.LCurr + "," + Resources.Report.Project);
                sb.Append("\n");

                // After this loop nothing more is appended, so the last cash-expense voucher's
                // blank line ends the file.
                foreach (Voucher voucher in Model.expCash)
                {
                    var vouc = voucher;
                    var drcurt = new decimal(0);
                    var crcurt = new decimal(0);

                    var s1 = "";
                    var s2 = "";
                    var s3 = "";
                    var s4 = "";
                    var s5 = "";
                    var s6 = "";


                    SQLGetData getdata = new SQLGetData();
                    // As in every section, a voucher number with no bill row stops the export at
                    // Rows[0] before any file is sent.
                    DataTable dtt = getdata.Bill(idab, vouc.NoVoucher);

                    Boolean haveoth = false;
                    if (dtt.Rows[0]["fcur"].ToString() != Model.Cur)
                    {
                        haveoth = true;
                    }
                    var oth = Convert.ToDecimal(dtt.Rows[0]["frate"]);
                    var othcur = dtt.Rows[0]["fcur"].ToString();


                    if (vouc.Entries.Count > 0)
                    {
                        if (haveoth == true && vouc.Entries[0].DC == 1)
                        {
                            s1 = othcur + "  " + Common.FormatAmountReport(vouc.Entries[0].CurAmount / oth).Replace(',', ' ');
                            s3 = oth.ToString("N2").Replace(',', ' ');
                        }

                        if (haveoth == true && vouc.Entries[0].DC == -1)
                        {
                            s2 = othcur + "  " + Common.FormatAmountReport(vouc.Entries[0].CurAmount / oth).Replace(',', ' ');
                            s4 = oth.ToString("N2").Replace(',', ' ');
                        }

                        if (vouc.Entries[0].DC == 1)
                        {
                            s5 = Model.Cur + "  " + vouc.Entries[0].CurAmount.ToString("N2").Replace(',', ' ');
                            drcurt = drcurt + vouc.Entries[0].CurAmount;
                        }
                        else if (vouc.Entries[0].DC == -1)
                        {
                            s6 = Model.Cur + "  " + vouc.Entries[0].CurAmount.ToString("N2").Replace(',', ' ');
                            crcurt = crcurt + vouc.Entries[0].CurAmount;

                        }

                        // Same eleven-cell first-row layout as the acctIn section: the six amount
                        // cells sit between the description and the project.
                        sb.AppendFormat("{0},{1},{2},{3},{7},{9},{4},{8},{10},{5},{6}", vouc.Date.ToShortDateString(), Helper.CsvField(vouc.NoVoucher), Helper.CsvField(vouc.Entries[0].AcctName),
                        Helper.CsvField(vouc.Entries[0].Desc), s5, s6, Helper.CsvField(vouc.ProjName), s1, s2, s3, s4);
                        sb.Append("\n");
                        for (int i = 1; i < vouc.Entries.Count; i++)
                        {
                            s1 = "";
                            s2 = "";
                            s3 = "";
                            s4 = "";
                            s5 = "";
                            s6 = "";

                            if (haveoth == true && vouc.Entries[i].DC == 1)
                            {
                                s1 = othcur + "  " + Common.FormatAmountReport(vouc.Entries[i].CurAmount / oth).Replace(',', ' ');
                                s3 = oth.ToString("N2").Replace(',', ' ');
                            }

                            if (haveoth == true && vouc.Entries[i].DC == -1)
                            {
                                s2 = othcur + "  " + Common.FormatAmountReport(vouc.Entries[i].CurAmount / oth).Replace(',', ' ');
                                s4 = oth.ToString("N2").Replace(',', ' ');
                            }

                            if (vouc.Entries[i].DC == 1)
                            {
                                s5 = Model.Cur + "  " + vouc.Entries[i].CurAmount.ToString("N2").Replace(',', ' ');
                                drcurt = drcurt + vouc.Entries[i].CurAmount;
                            }
                            else if (vouc.Entries[i].DC == -1)
                            {
                                s6 = Model.Cur + "  " + vouc.Entries[i].CurAmount.ToString("N2").Replace(',', ' ');
                                crcurt = crcurt + vouc.Entries[i].CurAmount;
                            }



                            sb.AppendFormat(",,{0},{1},{4},{6},{2},{5},{7},{3},", Helper.CsvField(vouc.Entries[i].AcctName), Helper.CsvField(vouc.Entries[i].Desc), s5, s6, s1, s2, s3, s4);
                            sb.Append("\n");
                        }
                    }

                    s1 = "";
                    s2 = "";
                    s3 = "";
                    s4 = "";
                    if (haveoth == true)
                    {
                        // For example, totals of 1200 Dr and 1200 Cr at a rate of 12 print 100.00
                        // on both foreign sides.
                        s1 = othcur + "  " + (drcurt / oth).ToString("N2").Replace(',', ' ');
                        s2 = othcur + "  " + (crcurt / oth).ToString("N2").Replace(',', ' ');
                        s3 = oth.ToString("N2").Replace(',', ' ');
                        s4 = oth.ToString("N2").Replace(',', ' ');
                    }
                    sb.AppendFormat(",,,,{2},{4},{0},{3},{5},{1},", Model.Cur + "  " + drcurt.ToString("N2").Replace(',', ' '), Model.Cur + "  " + crcurt.ToString("N2").Replace(',', ' '), s1, s2, s3, s4);
                    sb.Append("\n");
                    sb.Append("\n");
                }
            }



            // Encodes the whole text as UTF-8 with Encoding.GetBytes, which writes no byte-order
            // mark, and passes the bytes to ExportFile with the CSV content type and a fixed file
            // name. This is the last statement of Page_Load, so the file is sent only after every
            // section has been built.
            Helper.ExportFile(Encoding.UTF8.GetBytes(sb.ToString()), "application/CSV", "Transactions Summary.csv");
        }
    }
}
