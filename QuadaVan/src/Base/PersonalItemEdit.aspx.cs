/*
 * Prepares the account edit page for the company held in the session. It first checks access to
 * "Account". It then loads the account by the ID query value, limited to that company, or starts a
 * blank account in create mode. For an existing account it also builds the display text of its
 * account level.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using Zero.DatabaseProvider;
using Zero.WebHelper;
using Zero;
using Zero.Core.Services;
using Unity;


namespace QuadaVan.Base
{
    public partial class PersonalItemEdit : BasePage
    {
        protected TAccount Model;
        protected string title = "";
        protected string levelName = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            title = Resources.WebText.PerItemEdit;

            // The access check runs before any data is read, so a caller without rights never
            // reaches the lookup.
            var icomm = Helper.getContainer().Resolve<CommonInformation>();
             
            icomm.CheckAccess("Account", "All");

            var IDAB = icomm.GetSessionIDAB();
            var ID = RequestHelper.GetLong("ID", 0);
            Entities edm = new Entities();
             
            // Filtering by both FIDAB and FIDAcct means an ID that belongs to another company
            // yields null, and the page falls back to create mode.
            if (ID > 0)
            {
                Model = edm.TAccount.Where(c => c.FIDAB == IDAB && c.FIDAcct == ID).FirstOrDefault();
            }
            if (Model == null)
            {
                Model = new TAccount();
                Model.FNONature = "";
                title = Resources.WebText.PerItemCreate;
            }
            else
            {
                // The level is looked up within the same company, and when it is found, levelName
                // joins its number and name; for example FNO "1001" and FName "Cash" give "1001
                // Cash".
                var lev = edm.TAccountLevel.Where(j => j.FIDAccountLevel ==Model.FIDAccountLevel && j.FIDAB==IDAB).FirstOrDefault();

                if (lev!=null)
                {
                    levelName = lev.FNO + " " + lev.FName;
                }
            }

            // A new model already has an empty FNONature, so only a loaded account whose FNONature
            // is null gets it cleared to "" and its FIDAB set to the session company.
            if (Model.FNONature == null)
            {
                Model.FNONature = "";
                Model.FIDAB=IDAB;
            }
        }
    }
}
