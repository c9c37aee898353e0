/*
 * Adds or deletes a fixed-asset nature for the current account book, chosen by the "sql"
 * parameter: "1" adds, "0" deletes, and any other value, including the "-1" default, runs only the
 * access check. Adding is refused when the code already exists, and deleting is refused while the
 * nature still has assets. A refusal sets remind and an add sets success; otherwise both stay
 * empty.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using Unity;
using Zero.DatabaseProvider;
using Zero.WebHelper;

namespace QuadaVan.Base
{
    public class WebForm1 : BasePage
    {
        protected HtmlForm form1;
        protected Label lbSQL;
        protected ICommonInformation commonInformation;

        protected long IDAB = 0L;
        protected string remind = "";
        protected string success = "";

        protected void Page_Load(object sender, EventArgs e)
        {
            commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            commonInformation.CheckAccessReport(Zero.Core.Infrastructure.SubscribeType.FunctionZone);
            IDAB = commonInformation.GetSessionIDAB();
            string method = "-1";
            method = RequestHelper.GetString("sql", "-1");
            if (method == "1")
            {
                string fnaturecode = RequestHelper.GetString("code", "");
                string fname = RequestHelper.GetString("name", "");
                Decimal fuldrate = RequestHelper.GetDecimal("rate", 0);
                // The active flag comes straight from the query string and becomes 1 only for the
                // exact text "true".
                int fisuse = Request.QueryString["method"].ToString() == "true" ? 1 : 0;

                SQLGetData data = new SQLGetData();
                SQLSaveData sqldata = new SQLSaveData();

                DataTable dataTable = data.FixedAssetsNature(IDAB);
                bool can_use = true;
                // Rounds to two places through the formatted string: 1234.567 becomes "1,234.57",
                // and removing the comma leaves 1234.57.
                fuldrate = Convert.ToDecimal(fuldrate.ToString("N2").Replace(",", ""));

                // Scans every existing row, so a matching code anywhere in the table blocks the
                // insert.
                foreach (DataRow dr in dataTable.Rows)
                {
                    if (dr["fnaturecode"].ToString() == fnaturecode)
                    {
                        can_use = false;
                    }
                }
                if (can_use)
                {
                    sqldata.AddFixedAssetsNature(IDAB, fnaturecode, fname, fuldrate, fisuse);
                    success = Resources.Messages.Success;
                }
                else
                {
                    remind = Resources.Messages.FANCodeExisted;
                }
            }

            if (method == "0")
            {
                string fnaturecode = RequestHelper.GetString("code", "");
                SQLSaveData sqldata = new SQLSaveData();
                SQLGetData data = new SQLGetData();

                bool bl = data.NatureHasAssets(IDAB, fnaturecode);
                if (bl)
                {
                    remind = Resources.Messages.FANCannotDelete;
                }
                else
                {
                    sqldata.DelFixedAssetsNature(IDAB, fnaturecode);
                    // After a successful delete the page reloads itself, and Redirect ends the
                    // current response at this point.
                    Response.Redirect(RequestHelper.GetPath() + "Base/AddFixedAssetsNature.aspx");
                }
            }
        }
    }
}
