/*
 * Picks the next interface language from the current one and a code in parameter l, and stores it
 * in a WA_Language cookie for both this request and the browser. It then refreshes the session's
 * country name from the session account book and replies with a success JSON.
 */
using System;
using System.Text;
using System.Web;
using System.Web.Services;
using Zero.WebHelper;
using Zero.Core.Services;
using Zero.Core.Model;
using Zero.Core.Infrastructure;
using Unity;


namespace QuadaVan.Ajax.Base
{
    /// <summary>
    /// 设置语言
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class SetLanguage : IHttpHandler, System.Web.SessionState.IRequiresSessionState
    {
        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";

            // The l code defaults to 1 when the parameter is absent.
            string code = RequestHelper.GetString("l", "1");
            //默认是浏览器语言
            string lang = (context.Request.UserLanguages != null && context.Request.UserLanguages.Length > 0)
                ? context.Request.UserLanguages[0] : "";
            //cookie中是否有？？
            if (context.Request.Cookies.Get("WA_Language") != null)
            {
                // A cookie left by an earlier call overrides the browser's first preferred
                // language.
                lang = context.Request.Cookies.Get("WA_Language").Value;
            }
            if (code == "1")
            {
                // Code 1 moves en-gb to zh-cn and zh-hk to en-gb; every other value, zh-cn
                // included, becomes en-gb.
                if (lang == "en-gb")
                    lang = "zh-cn";
                else if (lang == "zh-hk")
                    lang = "en-gb";
                else
                    lang = "en-gb";
            }
            else if (code == "2")
            {
                // Code 2 maps en-gb to zh-hk, zh-hk to zh-cn, and anything else, zh-cn included,
                // to zh-hk.
                if (lang == "en-gb")
                    lang = "zh-hk";
                else if (lang == "zh-hk")
                    lang = "zh-cn";
                else
                    lang = "zh-hk";
            }
            else
            {
                // Any other code keeps en-gb or zh-hk and turns every other value into zh-cn, so
                // an unrecognised browser language falls back to zh-cn.
                if (lang == "en-gb")
                    lang = "en-gb";
                else if (lang == "zh-hk")
                    lang = "zh-hk";
                else
                    lang = "zh-cn";
            }

            HttpCookie _language = new HttpCookie("WA_Language");
            _language.Value = lang;
            if (context.Request.Cookies.Get("WA_Language") != null)
            {
                // The incoming cookie is updated as well, so code later in this same request reads
                // the new language.
                context.Request.Cookies.Get("WA_Language").Value = lang;
            }
            // Expiry is 100 days after today's midnight, not 100 days after the current time.
            _language.Expires = DateTime.Now.Date.AddDays(100);
            context.Response.Cookies.Add(_language);
            
            
            
            
            //判读是否中国大陆，如果是，则界面汉字要转换
            IAccountBookService _service = 
                Helper.getContainer().Resolve<AccountBookService>();
            ICommonInformation sv =
                Helper.getContainer().Resolve<CommonInformation>();
            long IDAB;
            IDAB = sv.GetSessionIDAB();
            // Without an account book in the session (IDAB not positive), or when the book is not
            // found, the session's country name is left as it was.
            if (IDAB > 0)
            {
                AccountBook _ab = _service.GetAccountBookByIDAB(IDAB);
                if (_ab != null)
                {
                    context.Session[SessionName.CountryName] = sv.GetCountryName(_ab.Country);
                }
            }


            // The reply is a success JSON with an empty message whatever language was chosen.
            context.Response.Write(Json.Get(JsonHelper.GetSuccessJson("")));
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
