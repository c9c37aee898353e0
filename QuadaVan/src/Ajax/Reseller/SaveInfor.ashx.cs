/*
 * Saves the signed-in reseller's profile and, optionally, a new password, then replies with JSON.
 * The account is found by the reseller id from session, after the thread culture has been switched
 * to the session language so that localized messages come out in that language. The password
 * changes only when both the new and confirm fields are filled, the old password matches, and the
 * two new entries agree; every other failure returns early without saving. Profile fields are then
 * overwritten from the form, a fresh six-digit validation code is drawn, and one SaveChanges
 * commits all of it.
 */
using System;
using System.Web;
using Zero.Core.Infrastructure;
using Zero.WebHelper;
using Zero.DatabaseProvider;
using System.Linq;
using System.Web.UI.WebControls;
using System.Net.Mail;
using System.Data;
using System.Web.UI;
using System.Threading;
using System.Globalization;
using System.Web.SessionState;
using System.Web.Services;
using System.Security.Cryptography;
using Unity;

namespace QuadaVan.Ajax.Reseller
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class SaveInfor : IHttpHandler, IRequiresSessionState
    {
        public void ProcessRequest(HttpContext context)
        {
            long CPAID = 0L;
            Entities entity = new Entities();
            context.Response.ContentType = "text/plain";

            string oldPad = RequestHelper.GetString("txtOldPassword", "");//文本框text
            string newPad = RequestHelper.GetString("txtNewPassword", "");//文本框text
            string conPad = RequestHelper.GetString("txtConPassword", "");//文本框text

            ICommonInformation commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            string lcid = commonInformation.GetLanguage();
            Thread.CurrentThread.CurrentCulture = new CultureInfo(lcid);
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(lcid);
            CPAID = commonInformation.GetSessionIDABReseller();

            var rAB = entity.TAccountBookReseller.FirstOrDefault(c=>c.FIDAB==CPAID );
            if (rAB == null)
            {
                context.Response.Write(Json.Get(JsonHelper.GetErrorJson(Resources.InventoryText.MsgExistCPA, "")));
                return;
            }

            // If either field is empty, the old password is not checked and only the profile
            // fields below are updated.
            if (newPad != "" && conPad != "")
            {
                if (rAB.FPassword != oldPad)
                {
                    context.Response.Write(Json.Get(JsonHelper.GetErrorJson(Resources.InventoryText.MsgOldPasswordInvalid, "")));
                    return;
                }
                else
                {
                    if (newPad != conPad)
                    {
                        context.Response.Write(Json.Get(JsonHelper.GetErrorJson(Resources.InventoryText.MsgRetypePasswordDifferent, "")));
                        return;
                    }
                    rAB.FPassword = newPad;
                }
            }
            
            byte[] rdnBytes = new byte[4];
            using (RandomNumberGenerator rdn = RandomNumberGenerator.Create())
            {
                rdn.GetBytes(rdnBytes);
            }
            // Masking the top bit keeps the number non-negative, and D7 pads it to at least seven
            // digits; for example 42 becomes "0000042".
            string sdn = (BitConverter.ToUInt32(rdnBytes, 0) & 0x7FFFFFFF).ToString("D7");

            rAB.FName = RequestHelper.GetString("txtCompanyNO", "");
            rAB.FContact = RequestHelper.GetString("txtContactPerson", "");
            rAB.FContactNO = RequestHelper.GetString("txtContact", "");
            rAB.FEmail = RequestHelper.GetString("txtEmail", "");
            // Only the first character is stored, so a submitted "yes" becomes "y".
            rAB.FCpafirm = RequestHelper.GetString("cheCPAFirm", "n").Substring(0, 1);
            rAB.FOtherIndus = RequestHelper.GetString("txtOtherIndus", "");
            rAB.FCountry = RequestHelper.GetString("ddlFlag", "");
            rAB.FIsValid = (short)1;
            // Takes the six digits that end one place before the last digit, so "0000042" gives
            // "000004" and a ten-digit value such as 1234567890 gives "456789".
            rAB.FValidCode = sdn.Substring(sdn.Length - 7, 6);
            rAB.FJoinDate = rAB.FJoinDate;
            rAB.FIndustry = RequestHelper.GetString("ddlIndustry", "");
            rAB.FPASJ = RequestHelper.GetString("txtPASJ", "");
            rAB.FMembershipNo = RequestHelper.GetString("txtMembershipNo", "");
            rAB.FPayEmail = RequestHelper.GetString("txtPaypleEmail", "");
            // Writes the password and profile changes together; nothing is saved on the
            // early-return paths.
            entity.SaveChanges();

            context.Response.Write(Json.Get(JsonHelper.GetSuccessJson(Resources.Messages.Success)));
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
