/*
 * Saves an image posted in the txtLogo field into the WA folder under the configured UploadDir and
 * returns JSON with the stored file name or an error. The thread culture is set from the session
 * language first, so the format error and other resource messages come out localised.
 */
using System;
using System.Web;
using System.Web.Services;
using System.Configuration;
using System.IO;
using Zero.WebHelper.ViewModels;
using Zero.WebHelper;
using Zero.Core.Infrastructure;
using Unity;

namespace QuadaVan.Ajax.Base
{
    /// <summary>
    /// 上传交易平台相关文件
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class UploadWAFiles : IHttpHandler, System.Web.SessionState.IRequiresSessionState
    {
        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/html";
            try
            {
                ICommonInformation sv =
                    Helper.getContainer().Resolve<CommonInformation>();
                string lang = sv.GetLanguage();
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(lang);
                System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(lang);

                UploadModel _usm = new UploadModel();
                string _EXT = "";

                // The extension comes from the MIME type the client declared, not from the file
                // name or its contents; the pjpeg and x-png variants map to .jpg and .png too.
                if (context.Request.Files["txtLogo"].ContentType == "image/gif")
                {
                    _EXT = ".gif";
                }
                else if (context.Request.Files["txtLogo"].ContentType == "image/pjpeg" || context.Request.Files["txtLogo"].ContentType == "image/jpeg")
                {
                    _EXT = ".jpg";
                }
                else if (context.Request.Files["txtLogo"].ContentType == "image/x-png" || context.Request.Files["txtLogo"].ContentType == "image/png")
                {
                    _EXT = ".png";
                }
                else
                {
                    // Any other content type stops here with the localised format message and
                    // nothing is written to disk.
                    _usm.error = Resources.InventoryText.MsgFileFormat;
                    context.Response.Write(Json.Get(_usm));
                    return;
                }

                DateTime _time = DateTime.Now;

                string _dir = context.Server.MapPath("a");

                // Year, month, day, hour, minute and second are joined as plain numbers with no
                // padding or separators, followed by the extension.
                string _Name = _time.Year.ToString() + _time.Month.ToString()
                    + _time.Day.ToString() + _time.Hour.ToString()
                    + _time.Minute.ToString() + _time.Second.ToString() + _EXT;

                string _rootDir = ConfigurationManager.AppSettings["UploadDir"].ToString() + "WA/";

                string _showDir = ConfigurationManager.AppSettings["ShowDir"].ToString() + @"WA/" + _Name;

                // The folder is created on first use so SaveAs has somewhere to write.
                if (!Directory.Exists(_rootDir))
                {
                    Directory.CreateDirectory(_rootDir);
                }
                context.Request.Files["txtLogo"].SaveAs(_rootDir + _Name);

                // Only the bare file name is returned, not a path or URL.
                context.Response.Write(Json.Get(new UploadModel() { url = _Name,error="" }));

            }
            catch (Exception E)
            {
                // Any failure lands here, including a request with no txtLogo file or a missing
                // app setting. It is returned as JSON with the exception message in both error and
                // msg.
                context.Response.Write(Json.Get(new UploadModel() { error = E.Message, msg = E.Message }));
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
