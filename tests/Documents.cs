using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace QuadaVan.Tests
{
    // Enters documents through the site as the document pages (Bill/*.aspx) do: lines into the session through
    // Ajax/DoBill/AddAcctEntries and AddInvEntries, then one save. Other areas' tests may use these.
    public static class Documents
    {
        // a new company, signed in: enterprise (kind f) or personal (p); IDAB its account book
        public static Site Company(out long IDAB, string kind = "f")
        {
            Site site = new Site();
            string email = Site.NewEmail();
            site.SignUpAndConfirm(email, kind);
            IDAB = (long)Site.Scalar("select FIDAB from TAccountBook where FEmail = @p0 and FIsValid = 1", email);
            return site;
        }

        // a new enterprise company with the free trial started (the reports) and project P01 Roof of 2020, signed in
        public static Site CompanyWithProject(out long IDAB)
        {
            Site site = Company(out IDAB);
            site.StartTrial();
            Assert.Contains("ProjectEdit.aspx", site.Post("/Ajax/Base/SaveProject.ashx", "NO", "P01", "Name", "Roof", "Start", "2020-01-01", "End", "2020-12-31"));
            return site;
        }

        // the id of an account of the company by its number (the chart a new company gets: 2100 receivable, 2500 bank,
        // 3100 payable, 3300 tax payable, 6000 sales, 7000 cost of sales, 8000 expenses, ...)
        public static long Account(long IDAB, string no)
        {
            return (long)Site.Scalar("select FIDAcct from TAccount where FIDAB = @p0 and FNO = @p1", IDAB, no);
        }

        // a customer (FType -1), supplier (1) or vendor (2) of the company, or an item (FIDInv) by its number
        public static long Id(string table, long IDAB, string no)
        {
            return (long)Site.Scalar("select " + (table == "TInventory" ? "FIDInv" : table == "TLocation" ? "FIDLocation" : "FIDBE") + " from " + table + " where FIDAB = @p0 and FNO = @p1", IDAB, no);
        }

        // a draft line of a document of the type (inv, pur, exp, vou, qtvou); a voucher's credit lines are negative
        public static void Line(Site site, string type, long entryID, long IDAccount, decimal amount, string desc = "")
        {
            Assert.Contains("Success", site.Post("/Ajax/DoBill/AddAcctEntries.ashx", "type", type, "EntryID", entryID.ToString(), "IDAccount", IDAccount.ToString(),
                "Amount", amount.ToString(), "Desc", desc));
        }

        // an item line under the draft line entryIDAcct (its amount then replaces the line's)
        public static void Item(Site site, string type, long entryIDAcct, long idInv, decimal qty, decimal price, long idLocation = 0)
        {
            Assert.Contains("Success", site.Post("/Ajax/DoBill/AddInvEntries.ashx", "type", type, "entryIDAcct", entryIDAcct.ToString(), "idInv", idInv.ToString(),
                "qty", qty.ToString(), "unit", price.ToString(), "idLocation", idLocation.ToString()));
        }

        // saves the draft as document no of the date (yyyy-MM-dd, 2000-2020 on the website); fields: more head fields in
        // pairs, e.g. "IDBE", id (credit documents), "IDAcctSettle", id (cash documents), "gst", "6", "IDBill", id (edit).
        // Returns the document's id, or throws with the page's error.
        public static long Save(Site site, string type, string no, string date, params string[] fields)
        {
            return Answer(site.Post("/Ajax/DoBill/SaveBill.ashx", new[] { "type", type, "NO", no, "Date", date, "rate", "1" }.Concat(fields).ToArray()));
        }

        // a receipt (recpt), payment (pay) or expense payment (payexp) of the customer/supplier/vendor IDBE paid through
        // account IDAcct, entered on its page (Bill/Settlement.aspx); settles: pairs of bill id and amount, or of "ret_" + an item line's FIDBillEntryInv and the quantity back
        public static long Settle(Site site, string type, long IDBE, string no, string date, long IDAcct, params object[] settles)
        {
            var fields = new List<object> { "NO", no, "Date", date, "IDAcctSettle", IDAcct };
            for (int i = 0; i < settles.Length; i += 2)
            {
                fields.AddRange(new[] { (settles[i] is string ? "" : "pay_") + settles[i], settles[i + 1] });
            }
            return Answer(site.Post("/Ajax/DoBill/SaveSettle.ashx", Site.Form(site.GetText("/Bill/Settlement.aspx?type=" + type + "&IDBE=" + IDBE), "billHead", fields.ToArray())));
        }

        public static long Answer(string answer)
        {
            Match id = Regex.Match(answer, "\"returnId\":\"(\\d+)\"");
            if (!id.Success)
            {
                throw new InvalidOperationException(answer);
            }
            return long.Parse(id.Groups[1].Value);
        }
    }

    // A document page (Bill/*.aspx) as bill.js drives it: a line (fieldset billLine) or an item (billItem) goes to the
    // handler the page names with the head's type, rate and gst; the save posts the head (billHead) to its action. Each
    // posts the fields the page renders, with the values given in place of some.
    public class DocumentPage
    {
        public readonly string Html;
        private readonly Site site;
        private long line, item;

        public DocumentPage(Site site, string path)
        {
            this.site = site;
            Html = site.GetText(path);
            line = long.Parse(Regex.Match(Html, @"billLine = (\d+);").Groups[1].Value);
            Match items = Regex.Match(Html, @"billItem = (\d+);");
            item = items.Success ? long.Parse(items.Groups[1].Value) : -1;
        }

        // a line of the account: its amount, or a voucher's debit (positive) or credit (negative) value
        public void Line(long IDAccount, decimal amount, string desc = "")
        {
            string[] fields = Site.Fields(Html, "billLine").ContainsKey("sign")
                ? Site.Form(Html, "billLine", "IDAccount", IDAccount, "Desc", desc, "sign", Math.Sign(amount), "Value", Math.Abs(amount)).Concat(new[] { "Amount", amount.ToString() }).ToArray()
                : Site.Form(Html, "billLine", "IDAccount", IDAccount, "Desc", desc, "Amount", amount);
            Assert.Contains("Success", Post(Url("line", "/Ajax/DoBill/AddAcctEntries.ashx"), fields.Concat(new[] { "EntryID", (++line).ToString() })));
        }

        // an item line under the line entryIDAcct; returns the handler's answer (the totals)
        public string Item(long entryIDAcct, long idInv, decimal qty, decimal price, decimal discount = 0)
        {
            string[] fields = Site.Form(Html, "billItem", "entryIDAcct", entryIDAcct, "idInv", idInv, "qty", qty, "unit", price, "discount", discount);
            return Post(Url("item", "/Ajax/DoBill/AddInvEntries.ashx"), item < 0 ? fields : fields.Concat(new[] { "entryID", (++item).ToString() }));
        }

        // saves the document: the head's fields with these values (pairs of name and value); returns the answer
        public string Save(params object[] values)
        {
            return site.Post(Regex.Match(Html, "id=\"billHead\" action=\"([^\"]+)\"").Groups[1].Value, Site.Form(Html, "billHead", values));
        }

        private string Post(string url, IEnumerable<string> fields)
        {
            Dictionary<string, string> head = Site.Fields(Html, "billHead");
            return site.Post(url, fields.Concat(new[] { "type", head["type"], "rate", head["rate"], "gst", head.ContainsKey("gst") ? head["gst"] : "0" }).ToArray());
        }

        // a handler of billUrls that an order page sets, else bill.js's
        private string Url(string name, string otherwise)
        {
            Match url = Regex.Match(Html, name + @": ""([^""]+)""");
            return url.Success ? url.Groups[1].Value : otherwise;
        }
    }
}
