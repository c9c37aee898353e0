/*
 * Writes a database backup file into the configured upload directory and returns JSON with its
 * download URL under the configured display directory. The file name joins the current day, month
 * and year with no separators or padding, so a second backup on the same day replaces the first.
 */
using System;
using System.Web;
using System.Web.UI;

using Unity;
using Zero.Core.Services;
using Zero.WebHelper;
using Zero.Core.Infrastructure;
using System.IO;
using System.Configuration;


namespace QuadaVan.Soft
{
    public class Backup : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Response.Clear();
            IDBOperateService dbOperate = Helper.getContainer().Resolve<DBOperateService>();

            string backup_dir = ConfigurationManager.AppSettings["UploadDir"].ToString();
            string fileName = "backup" + DateTime.Now.Day + DateTime.Now.Month + DateTime.Now.Year + ".bak";

            if (backup_dir != "")
            {
                FileInfo downLoadFile = new FileInfo(backup_dir + fileName);

                if (downLoadFile.Exists)
                {
                    try
                    {
                        // If the old file cannot be deleted, the page stops with an error and no
                        // new backup is made.
                        downLoadFile.Delete();
                    }
                    catch
                    {
                        Response.Write(Json.Get(JsonHelper.GetErrorJson("The file has been uploaded!", "")));
                        return;
                    }
                }

                dbOperate.BackUp(backup_dir + fileName);
            }

            // The URL is returned even when UploadDir is empty and no backup was written.
            Response.Write(Json.Get(JsonHelper.GetUrlJson(ConfigurationManager.AppSettings["ShowDir"].ToString() + fileName)));
        }
    }
}
