/*
 * Prepares the search page's data for the session's account book: its cash accounts, an optional
 * success message, and a list of date and account pairs. It calls BRDistinctDate once, then calls
 * BRDistinctAcct once for each returned date, adding one MainData row for each result row.
 */
using Unity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Zero.Core.Services;
using Zero.WebHelper;
using Zero.WebHelper.ViewModels;
using Zero.DatabaseProvider;

namespace QuadaVan.Report
{
    public partial class BRSearch : BasePage
    {
        protected List<TAccount> acct;
        /// <summary>
        /// Each entry has two items: index 0 is the parsed DateTime, and index 1 is the first
        /// column of a BRDistinctAcct row as a string.
        /// </summary>
        protected List<object[]> MainData = new List<object[]>();
        protected string success = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            ICommonInformation commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            long IDAB = commonInformation.GetSessionIDAB();
            commonInformation.CheckAccessReport("Various Analysis Reports");
            acct = getAcountInfo(IDAB);

            string act = RequestHelper.GetString("act", "");

            if (act == "success")
            {
                success = Resources.Messages.Success;
            }

            SQLGetData mySqlDataDB = new SQLGetData();

            System.Data.DataTable dtDate = mySqlDataDB.BRDistinctDate(IDAB);
            for (int i = 0; i < dtDate.Rows.Count; i++)
            {
                DateTime datetemp;
                // If the parse fails, datetemp stays at DateTime.MinValue, so the query below
                // receives "1-1-1".
                DateTime.TryParse(dtDate.Rows[i][0].ToString(), out datetemp);
                // The parts are joined with hyphens and no zero padding, so single-digit months
                // and days stay one digit in the string passed to BRDistinctAcct.
                string date = datetemp.Year + "-" + datetemp.Month + "-" + datetemp.Day;
                System.Data.DataTable dtNo = mySqlDataDB.BRDistinctAcct(IDAB, date);
                for (int f = 0; f < dtNo.Rows.Count; f++)
                {
                    object[] s = new object[2];
                    s[0] = datetemp;
                    s[1] = dtNo.Rows[f][0].ToString();
                    MainData.Add(s);
                }
            }

        }



        public List<TAccount> getAcountInfo(long IDAB)
        {

            List<TAccount> accounts = new List<TAccount>();
            using (Zero.DatabaseProvider.Entities entities = new Zero.DatabaseProvider.Entities())
            {
                accounts = entities.TAccount.Where(a => a.FIDAB == IDAB 
                                                    && a.FNONature=="Cash"
                    ).OrderBy(c => c.FNO).ToList();
            }
            return accounts;
        }
    }
}
