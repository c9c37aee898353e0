/*
 * Answers an autocomplete request with a JSON list of accounts for the session's IDAB. It sets the
 * thread culture from the stored language and loads that IDAB's accounts, leaving out four account
 * natures. It then attaches each account's level number, narrows the list by the optional From/To
 * level range and the "term" text, and sorts by account number. Depending on the "add" parameter,
 * one extra entry may be appended before the list is written out.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Web.SessionState;
using Unity;
using Zero.Core.Infrastructure;
using Zero.DatabaseProvider;
using Zero.WebHelper;

namespace QuadaVan.Ajax.DDLData
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class AccountGeneral : IHttpHandler, IRequiresSessionState
    {

        public void ProcessRequest(HttpContext context)
        {
            var entity = new Entities();
           
            var cmn = Zero.WebHelper.Helper.getContainer().Resolve<CommonInformation>();
            context.Response.ContentType = "text/plain";
            var lang = cmn.GetLanguage();
     		
		    
    		// Both cultures come from the user's language, so the resource labels below are
    		// localized and the string comparisons in the level-range filter follow that culture.
    		System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(lang);
		    System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(lang);
  
    
            var IDAB = cmn.GetSessionIDAB();
            var group = (from c in entity.TAccount

                         where c.FIDAB == IDAB
                        
                             && c.FNONature!=AccountNature.AccountsPayable
                            && c.FNONature != AccountNature.AccountsReceivable
                            && c.FNONature != AccountNature.RetainedEarnings
                             && c.FNONature != AccountNature.AccruedExpenses
                         select c).ToList();


            // A group join acting as a left join: an account with no matching level row still
            // appears, with an empty level number.
            var list = from a in @group
                       join b in (from c in entity.TAccountLevel
                                  where c.FIDAB == IDAB
                                  select c) on new { a.FIDAB, a.FIDAccountLevel } equals new { b.FIDAB, b.FIDAccountLevel }
                      into ajoin
                       select new { FIDAB = a.FIDAB, FName = a.FName, FNO = a.FNO, FIDAcct = (long?)a.FIDAcct, FLevelNO = ajoin.FirstOrDefault() == null ? "" : ajoin.FirstOrDefault().FNO } ;

            var add = RequestHelper.GetString("add", "");
            var groupFrom = RequestHelper.GetString("From", "All");
            var groupTo = RequestHelper.GetString("To", "All");
            if (groupFrom.Length>0  && groupFrom !="All")
            {
                // Level numbers are compared as strings, not numbers, so with From "2" the level
                // "10" is dropped because "10" sorts before "2".
                list = list.Where(c => c.FLevelNO.CompareTo(groupFrom)>=0).ToList();
               
            }
            if (groupTo.Length > 0 && groupTo != "All")
            {
                list = list.Where(c => c.FLevelNO.CompareTo(groupTo)<=0).ToList();
            }

            // The name is matched case-insensitively but the account number case-sensitively. Rows
            // are also kept only when their IDAB equals the session value.
            var result = from be in
                             list.Where(be =>
                                    (be.FName.ToLower().Contains(context.Request["term"].ToString().ToLower()) ||
                                                           be.FNO.Contains(context.Request["term"].ToString()))
                                    && be.FIDAB.ToString() == context.Session[SessionName.IDAB].ToString()).OrderBy(be => be.FNO)
                         select new Zero.Core.Infrastructure.DataJson() { id = (long)be.FIDAcct, label = be.FNO + " " + be.FName, value = be.FNO + " " + be.FName, tag = be.FIDAcct.ToString(), NO = be.FNO };

            var json = result.ToList();
          
            // A missing "add" parameter appends an "add new" entry with id 0. "All" appends an
            // "All" entry with id -1, and any other value appends nothing.
            if (add == "")
            {
                json.Add(new Zero.Core.Infrastructure.DataJson()
                {
                    id = 0,
                    label = Resources.InventoryText.AddNew,
                    value = "",
                    tag = "0",
                    NO = ""
                });
            }
            else
            {
                if (add == "All")
                {
                    json.Add(new Zero.Core.Infrastructure.DataJson()
                    {
                        id = -1,
                        label = Resources.InventoryText.All,
                        value =Resources.InventoryText.All,
                        tag = "0",
                        NO = ""
                    });
                }
            }
            context.Response.Write(Json.Get(json));
        }

        /// <summary>
        /// Returning false means the handler instance is never reused across requests.
        /// </summary>
        public bool IsReusable
        {
            get
            {
                return false;
            }
        }
    }
}
