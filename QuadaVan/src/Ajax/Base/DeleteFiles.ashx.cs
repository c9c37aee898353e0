/*
 * Deletes one uploaded file from the current session's own upload directory and answers with JSON.
 * It resolves common information from the container to set the thread culture and read the session
 * identifier. It then removes the file named by the name parameter from UploadDir plus that
 * identifier, and writes a redirect URL or, on any exception, an error message.
 */
using System;
using System.IO;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Security;
using System.Web.Services;
using System.Configuration;
using System.Data.Entity;
using Zero.WebHelper;
using Zero.Core.Infrastructure;
using Zero.DatabaseProvider;
using Unity;


namespace QuadaVan.Ajax.Base
{
    /// <summary>
    /// deleteFiles 的摘要描述
    /// </summary>
    [WebService(Namespace = "http://tempuri.org/")]
    [WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    public class DeleteFiles : IHttpHandler, System.Web.SessionState.IRequiresSessionState
    {

        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/html";
            try
            {
                ICommonInformation ci = Helper.getContainer().Resolve<CommonInformation>();

                //設定語系
                string language = ci.GetLanguage();
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(language);
                System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(language);

                long idab = ci.GetSessionIDAB();
                #region "建立路徑並移除檔案"

                string name = RequestHelper.GetString("name", "");
                if (name != "")
                {
                    // UploadDir must end with a separator, because the identifier is joined by
                    // plain concatenation; "C:/Up/" with idab 42 gives "C:/Up/42/".
                    string ImgUploadDir = System.Configuration.ConfigurationManager.AppSettings["UploadDir"].ToString() + idab + "/";
                    string ImgShowDirNew = ConfigurationManager.AppSettings["ShowDir"].ToString() + idab + "/" + name;
                    // Only the last segment of name is kept, so "a/b.jpg" deletes "b.jpg" directly
                    // inside the user's directory.
                    string fileName = Path.GetFileName(name);
                    if (System.IO.Directory.Exists(ImgUploadDir) == true)
                    {
                        // A name ending in a slash yields an empty fileName and skips deletion; a
                        // missing file is not an error.
                        if (fileName != "" && System.IO.File.Exists(ImgUploadDir + fileName) == true)
                        {
                            //當檔案存在時移除檔案
                            System.IO.File.Delete(ImgUploadDir + fileName);
                        }
                    }
                }
                // The redirect is written even when name is empty or nothing was deleted.
                context.Response.Write(Json.Get(JsonHelper.GetUrlJson(RequestHelper.GetPath() + "Base/AccountEdit.aspx")));
                #endregion

            }
            catch (Exception ex)
            {
                // 抓取系統失敗訊息將其丟出
                context.Response.Write(Json.Get(new { type = JsonCallBackType.Error, message = new MessageJson { Value = ex.Message, ControlName = "", Key = "" } }));
            }
        }
        public bool IsReusable
        { 
            get
            {
                // Returning false makes ASP.NET create a new instance for each request.
                return false;
            }
        }
    }
}
