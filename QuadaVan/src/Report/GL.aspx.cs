using System;
using System.Linq;
using Unity;
using Zero.Core.Infrastructure;
using Zero.Core.Services;
using Zero.WebHelper;
using Zero.WebHelper.ViewModels;

namespace QuadaVan.Report
{
    /// <summary>
    /// 总账 (GLSearch 的结果页; TBSearch 的试算平衡表取其中各科目的期末余额): DateFrom, DateTo, AcctFrom, AcctTo (科目编号)
    /// 每个科目: 科目行 (Nature), 期初余额 (NoNature), 期间分录 (DataRow), 期末余额 (NatureTotal); 余额为借方正数
    /// </summary>
    public class GL : BasePage
    {
        protected GLReportModel Model = new GLReportModel();

        protected void Page_Load(object sender, EventArgs e)
        {

            long IDAB = Helper.getContainer().Resolve<CommonInformation>().GetSessionIDAB();
            Model.CompanyName = Helper.getContainer().Resolve<AccountBookService>().GetAccountBookByIDAB(IDAB).Name;
            Model.Cur = Helper.getContainer().Resolve<CurrencyService>().GetSystemCurrency(IDAB).Cur;
            Model.DateFrom = RequestHelper.GetDateTime("DateFrom", new DateTime(DateTime.Now.Year, 1, 1));
            Model.DateTo = RequestHelper.GetDateTime("DateTo", DateTime.Now.Date);
            Model.AcctFrom = RequestHelper.GetString("AcctFrom", "");
            Model.AcctTo = RequestHelper.GetString("AcctTo", "");
            Model.list = new System.Collections.Generic.List<GLEntry>();

            var entries = Helper.getContainer().Resolve<ReportService>().GetGL(IDAB, Model.DateFrom, Model.DateTo, Model.AcctFrom, Model.AcctTo);
            foreach (var account in entries.Where(c => c.Entrytype == 0))
            {
                var lines = entries.Where(c => c.Entrytype == 1 && c.IDAcct == account.IDAcct).ToList();
                decimal balance = lines.Where(c => c.Date < Model.DateFrom).Sum(c => c.Amount * c.DC);
                Model.list.Add(new GLEntry { RowType = ReportRowType.Nature, NO = account.NO, Title = account.NO + " " + account.Name });
                Model.list.Add(new GLEntry { RowType = ReportRowType.NoNature, Date = Model.DateFrom, Amount = balance });
                foreach (var line in lines.Where(c => c.Date >= Model.DateFrom))
                {
                    balance += line.Amount * line.DC;
                    Model.list.Add(new GLEntry { RowType = ReportRowType.DataRow, Date = line.Date, NO = line.BillNO, BillType = line.BillType, BillID = line.BillID, Desc = line.Desc, Amount = line.Amount, DC = (short)line.DC });
                }
                Model.list.Add(new GLEntry { RowType = ReportRowType.NatureTotal, NO = account.NO, Title = account.NO + " " + account.Name, Date = Model.DateTo, Amount = balance });
            }
        }
    }
}
