/*
 * Stores an uploaded image posted as txtLogo in a folder for the current account book and answers
 * with JSON holding the stored file name. The declared content type picks the extension, and
 * anything other than GIF, JPEG or PNG gets the format error with nothing written. The file name
 * comes from the current local time, and the folder from the UploadDir setting plus the session
 * IDAB. Any exception is reported back with its message in both error and msg.
 */
using System;
using System.Configuration;
using System.Threading;
using System.Globalization;

using System.Web;
using System.Web.SessionState;
using System.Web.Services;

using Zero.DatabaseProvider;
using Zero.WebHelper;
using Zero.WebHelper.ViewModels;
using System.IO;
using Unity;

namespace QuadaVan.Ajax.Base
{
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class UploadFiles : IHttpHandler, IRequiresSessionState
    {

        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/html";
            try
            {
                var commonInformation = Zero.WebHelper.Helper.getContainer().Resolve<CommonInformation>();

                var language = commonInformation.GetLanguage();
                Thread.CurrentThread.CurrentCulture = new CultureInfo(language);
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(language);

                var IDAB = commonInformation.GetSessionIDAB();

                var model = new UploadModel();
                //判断文件类型
                var ex = "";
                // The extension comes from the declared ContentType alone; image/pjpeg and
                // image/x-png map to the same extensions as image/jpeg and image/png.
                if (context.Request.Files["txtLogo"].ContentType == "image/gif")
                {
                    ex = ".gif";
                }
                else if (context.Request.Files["txtLogo"].ContentType == "image/pjpeg" || context.Request.Files["txtLogo"].ContentType == "image/jpeg")
                {
                    ex = ".jpg";
                }
                else if (context.Request.Files["txtLogo"].ContentType == "image/x-png" || context.Request.Files["txtLogo"].ContentType == "image/png")
                {
                    ex = ".png";
                }
                else
                {
                    model.error = Resources.InventoryText.MsgFileFormat;
                    context.Response.Write(Json.Get(model));
                    return;
                }


                DateTime time = System.DateTime.Now;

                string mapPath = context.Server.MapPath("a");

                // Time parts are joined without zero padding or separators, so 9 h 5 min 7 s
                // contributes "957" after the year, month and day digits.
                string uploadPath = time.Year.ToString() + time.Month.ToString() + time.Day.ToString() + time.Hour.ToString() + time.Minute.ToString() + time.Second.ToString() + ex;

                string url = ConfigurationManager.AppSettings["UploadDir"].ToString() + IDAB + "/";

                string showPath = ConfigurationManager.AppSettings["ShowDir"].ToString() + IDAB + "/" + uploadPath;

                // The folder is created only when it does not exist yet, so the first upload for
                // an account book makes it and later uploads reuse it.
                if (!Directory.Exists(url))
                {
                    Directory.CreateDirectory(url);
                }

                context.Request.Files["txtLogo"].SaveAs(url + uploadPath);

                // The reply carries only the bare file name, without the upload folder or the
                // ShowDir path.
                context.Response.Write(Json.Get(new UploadModel
                {
                    url = uploadPath,
                    error = ""
                }));
            }
            catch (Exception ex)
            {
                context.Response.Write(Json.Get(new UploadModel
                {
                    error = ex.Message,
                    msg = ex.Message
                }));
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
