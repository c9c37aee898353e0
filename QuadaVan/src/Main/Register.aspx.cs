/*
 * Serves the registration page. Fonts are picked from the language cookie. On a first load with
 * o=d, it marks the account book matching IDAB as FType 1 and redirects to a download file chosen
 * by the user and ed values. On loads that do not redirect, it then sets edition flags from the
 * book's FCpafirm.
 */
using System;
using System.Linq;
using Zero.WebHelper;
using Zero.Core.Model;
using System.Configuration;
using Zero.DatabaseProvider;
using Resources;
using System.Web;

namespace QuadaVan.Main
{
    public partial class Register : BaseWebPage
    {
        protected string Error = "";
        protected bool IsPersonal = false;
        protected bool IsStandard = false;
        protected string fontType = "Times New Roman";
        protected string fsize = "9px";
        protected string regfsize = "12px";
        protected void Page_Load(object sender, EventArgs e)
        {
            Entities entity = new Entities();
            // With 0, the default passed here, both the download branch and the flag lookup below
            // are skipped.
            long IDAB = RequestHelper.GetLong("IDAB", 0);

            HttpCookie cookie = Request.Cookies.Get("WA_Language");
            // Only the exact value zh-cn switches to SimSun with 12px text; a missing cookie or
            // any other value keeps the defaults.
            if (cookie != null && cookie.Value == "zh-cn")
            {
                fontType = "SimSun";
                fsize = "12px";
                regfsize = "12px";
            }
            if (!IsPostBack)
            {
                // Runs only on the first load, never on postbacks, and only when o equals d.
                if (RequestHelper.GetString("o", "") == "d")
                {
                    if (IDAB > 0)
                    {
                        // The defaults are user 1 and ed p, so a request with just o=d and an IDAB
                        // leads to File_P_1.
                        string user = RequestHelper.GetString("user", "1");
                        string ed = RequestHelper.GetString("ed", "p");

                        var q = entity.TAccountBook.FirstOrDefault(c => c.FIDAB == IDAB);
                        if (q != null)
                        {
                            // The save happens before any redirect, so the book is updated even
                            // when no redirect follows.
                            q.FType = 1;
                            entity.SaveChanges();

                            // For example, user=5 with ed=s leads to File_S_5. Any user other than
                            // 1 or 5 gets File_Personal whatever ed is. user=1 with ed=x redirects
                            // nowhere and falls through to the flag lookup.
                            if (user == "1")
                            {
                                if (ed == "p")
                                {
                                    // Response.Redirect(string) ends the response, so the flag
                                    // lookup below does not run after a redirect.
                                    Response.Redirect(ConfigurationManager.AppSettings["OfficalSite"].ToString() + "/download/" + CFText.File_P_1);
                                }
                                else if (ed == "s")
                                {
                                    Response.Redirect(ConfigurationManager.AppSettings["OfficalSite"].ToString() + "/download/" + CFText.File_S_1);
                                }
                            }
                            else if (user == "5")
                            {
                                if (ed == "p")
                                {
                                    Response.Redirect(ConfigurationManager.AppSettings["OfficalSite"].ToString() + "/download/" + CFText.File_P_5);
                                }
                                else if (ed == "s")
                                {
                                    Response.Redirect(ConfigurationManager.AppSettings["OfficalSite"].ToString() + "/download/" + CFText.File_S_5);
                                }
                            }
                            else
                            {
                                Response.Redirect(ConfigurationManager.AppSettings["OfficalSite"].ToString() + "/download/" + CFText.File_Personal);
                            }
                        }
                        else
                        {
                            Error = WebText.CompanyExist;
                        }
                    }
                    else
                    {
                        Error = WebText.CompanyExist;
                    }
                }
            }

            // Also runs on postbacks, and after a download branch that did not redirect, querying
            // the same book a second time. A missing book or any FCpafirm other than p or s leaves
            // both flags false.
            if (IDAB > 0)
            {
                var entityAT = entity.TAccountBook.FirstOrDefault(c => c.FIDAB == IDAB);
                if (entityAT != null && entityAT.FCpafirm == "p")
                {
                    IsPersonal = true;
                }
                else if (entityAT != null && entityAT.FCpafirm == "s")
                {
                    IsStandard = true;
                }
            }

        }
    }
}
