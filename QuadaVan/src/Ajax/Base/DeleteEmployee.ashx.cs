/*
 * Handles an AJAX request to delete one employee of the current session's account book, and
 * answers in JSON. It sets the thread cultures from the user's language so resource messages come
 * out localized. It then counts the employee's references in bills, orders and sales-customer
 * links. Any reference blocks the delete with a purchaser or salesman message; otherwise the
 * employee row is removed and a redirect URL to the employee list is returned. An exception is
 * reported as an unknown-error JSON carrying its message.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.Services;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.SessionState;
using Zero.Core.Model;
using Zero.WebHelper;
using Zero.Core.Services;
using Zero.DatabaseProvider;
using Zero.Core.Infrastructure;
using System.Globalization;
using System.Threading;
using Unity;

namespace QuadaVan.Ajax.Base
{
    /// <summary>
    /// DeleteEmployee 的摘要说明
    /// </summary>
    [System.Web.Services.WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.Web.Services.WebService(Namespace = "http://tempuri.org/")]
    public class DeleteEmployee : IHttpHandler, IRequiresSessionState
    {
        public void ProcessRequest(HttpContext context)
        {
            Entities _db = new Entities();
            ICommonInformation commonInformation = Helper.getContainer().Resolve<CommonInformation>();

            string LanguageID = commonInformation.GetLanguage();
            // Both cultures are set before any resource string is read, so the messages below
            // follow the session language.
            Thread.CurrentThread.CurrentCulture = new CultureInfo(LanguageID);
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(LanguageID);
            context.Response.ContentType = "text/plain";
            try
            {
                long id = RequestHelper.GetLong("ID");
                // Callers pass "p" for purchasers; any other value, including the default "s",
                // gets the salesman message below.
                string TypeID = RequestHelper.GetString("type", "s");
                string errStr = Resources.InventoryText.DeletePurchaserMsgUse;
                long IDAB = commonInformation.GetSessionIDAB();
                //判断是否是销售人员
                int count = _db.TBill.Where(c => c.FIDAB == IDAB && c.FIDEmp == id).Count();
                // The three counts are summed, each scoped to the same account book, so a single
                // reference in any table blocks the delete.
                count += _db.TOrder.Where(c => c.FIDAB == IDAB && c.FIDEmp == id).Count();
                count += _db.TSalesCust.Where(c => c.FIDAB == IDAB && c.FIDEmp == id).Count();
                if (count > 0 && TypeID == "p")
                {
                    context.Response.Write(Json.Get(JsonHelper.GetErrorJson(errStr, "")));
                    return;
                }
                else if (count > 0)
                {
                    context.Response.Write(Json.Get(JsonHelper.GetErrorJson(Resources.InventoryText.DeleteSalesmanMsgUse, "")));
                    return;
                }
                else
                {
                    // First throws when no matching employee exists; the catch below turns that
                    // into an error JSON instead of a redirect.
                    TEmployee TE = _db.TEmployee.Where(a => a.FIDAB == IDAB && a.FIDEmp == id).First();
                    _db.DeleteObject(TE);
                    _db.SaveChanges();
                }
                context.Response.Write(Json.Get(JsonHelper.GetUrlJson(RequestHelper.GetPath() + "Base/EmployeeList.aspx")));
            }
            catch (Exception ex)
            {
                context.Response.Write(Json.Get(new
                {
                    status = JsonCallBackType.ErrorUnknow,
                    msg = ex.Message
                }));
                return;
            }
        }

        public bool IsReusable
        {
            get
            {
                return false;
            }
        }
    }
}
