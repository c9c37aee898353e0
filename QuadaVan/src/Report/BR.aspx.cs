using System;
using System.Collections.Generic;
using System.Linq;
using Unity;
using Zero.DatabaseProvider;
using Zero.WebHelper;

namespace QuadaVan.Report
{
    /// <summary>
    /// 银行对账 (BRSearch 打开与新建): acct 现金/银行科目, date 对账日. 列出科目截至对账日的分录 (勾选的为未达账 TBankRRmind)
    /// 与银行有而账上无的补充行 (TBankRAddRows); bfAmount 账面余额, cfAmount = 账面余额 - 未达账 + 补充行 = 银行对账单余额.
    /// POST 保存后回到 BRSearch.aspx?act=success
    /// </summary>
    public class BR : BasePage
    {
        protected BRData Model = new BRData();
        protected List<TBillEntryAccount> Entries;
        protected List<long> Reminds;
        protected long IDAcct;
        protected DateTime Date;

        protected void Page_Load(object sender, EventArgs e)
        {
            ICommonInformation commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            long IDAB = commonInformation.GetSessionIDAB();
            IDAcct = RequestHelper.GetLong("acct", 0);
            Date = RequestHelper.GetDateTime("date", DateTime.Now).Date;
            DateTime next = Date.AddDays(1);

            Entities entities = new Entities();
            TAccount account = entities.TAccount.FirstOrDefault(c => c.FIDAB == IDAB && c.FIDAcct == IDAcct);
            Model.title = account == null ? "" : account.FNO + " " + account.FName;
            Entries = entities.TBillEntryAccount.Where(c => c.FIDAB == IDAB && c.FIDAcct == IDAcct && c.FDate < next).OrderBy(c => c.FDate).ThenBy(c => c.FIDBillEntryAccount).ToList();

            if (Request.HttpMethod == "POST")
            {
                string[] reminded = Request.Form.GetValues("remind") ?? new string[0];
                string[] names = Request.Form.GetValues("name") ?? new string[0];
                BRData added = new BRData();
                for (int i = 0; i < names.Length; i++)
                {
                    decimal amount;
                    if (decimal.TryParse(Request.Form.GetValues("amount")[i], out amount) && amount != 0)
                    {
                        added.CreateItem(IDAB, IDAcct, Request.Form.GetValues("billtype")[i], names[i], commonInformation.GetDateByString(Request.Form.GetValues("rowdate")[i]),
                            amount, Request.Form.GetValues("desc")[i], Request.Form.GetValues("bigacct")[i]);
                    }
                }
                new SQLSaveData().SaveBR(IDAB, IDAcct, Date, Entries.Where(c => reminded.Contains(c.FIDBillEntryAccount.ToString())).ToList(), added.CommonItem);
                Response.Redirect(RequestHelper.GetPath() + "Report/BRSearch.aspx?act=success", true);
                return;
            }

            Reminds = entities.TBankRRmind.Where(c => c.FIDAB == IDAB && c.FIDAcct == IDAcct && c.FBRDate >= Date && c.FBRDate < next).Select(c => c.FIDBillEntryAccount).ToList();
            // the other accounts of each entry's bill, in one query
            List<long> bills = Entries.Select(c => c.FIDBill).Distinct().ToList();
            var others = entities.TBillEntryAccount.Where(c => c.FIDAB == IDAB && bills.Contains(c.FIDBill) && c.FIDAcct != IDAcct)
                .Join(entities.TAccount, c => c.FIDAcct, a => a.FIDAcct, (c, a) => new { c.FIDBill, name = a.FNO + " " + a.FName }).Distinct().ToList();
            foreach (TBillEntryAccount entry in Entries)
            {
                Model.CreateItem(IDAB, IDAcct, entry.FBillType, entry.FNoBill, entry.FDate, entry.FCurAmount * entry.FDC, entry.FDesc,
                    string.Join(", ", others.Where(c => c.FIDBill == entry.FIDBill).Select(c => c.name)));
            }
            Model.bfAmount = Model.CommonItem.Sum(c => c.Amount);
            foreach (TBankRAddRows row in entities.TBankRAddRows.Where(c => c.FIDAB == IDAB && c.FIDAcct == IDAcct && c.FBRDate >= Date && c.FBRDate < next).OrderBy(c => c.FIDBankRAddRows))
            {
                Model.CreateItem(IDAB, IDAcct, row.FBillType, row.FName, row.FDate, row.FAmount, row.FDesc, row.FBigAcct);
            }
            Model.cfAmount = Model.bfAmount - Model.CommonItem.Take(Entries.Count).Where((c, i) => Reminds.Contains(Entries[i].FIDBillEntryAccount)).Sum(c => c.Amount)
                + Model.CommonItem.Skip(Entries.Count).Sum(c => c.Amount);
        }
    }
}
