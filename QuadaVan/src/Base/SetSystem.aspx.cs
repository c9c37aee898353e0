/*
 * Builds the system settings view model for the account book in the session on each page load.
 * Page_Load resolves its services from the Unity container and reads the index URL. It fills Model
 * with the book's start month, day and year, its account book record and an image folder path. It
 * also records whether the site flag is set.
 */
using Zero.Core.Infrastructure;
using Zero.Core.Services;
using Zero.DatabaseProvider;
using Zero.WebHelper;
using Zero.WebHelper.ViewModels;
using System.Web;
using System.Net.Mail;
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;
using System.Management;
using System.Security.Cryptography;
using System.Data.SqlClient;
using Unity;

namespace QuadaVan.Base
{
    public class SetSystem : BasePage
    {
        protected bool IsWebSite=false;
        protected SystemModel Model = new SystemModel();
        protected String IndexURL="";
        protected void Page_Load(object sender, EventArgs e)
        {

            IUserService userService = Helper.getContainer().Resolve<UserService>();
            IAccountBookService accountBookService = Helper.getContainer().Resolve<AccountBookService>();
            ICommonInformation commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            ISystemProfileService systemProfileService = Helper.getContainer().Resolve<SystemProfileService>();
            IndexURL = commonInformation.GetIndexUrl();

            Int64 IDAB = commonInformation.GetSessionIDAB();

            Model = new SystemModel();
            Model.Month = systemProfileService.GetStartMonth(IDAB);
            Model.Day = systemProfileService.GetStartDay(IDAB);
            Model.Year = systemProfileService.GetStartYear(IDAB);
            Model.company = accountBookService.GetAccountBookByIDAB(IDAB);
            // The image path is the ShowDir app setting followed by the book ID and a slash. For
            // example, a ShowDir of "/img/" and an IDAB of 42 give "/img/42/".
            Model.ImagesServer = ConfigurationManager.AppSettings["ShowDir"].ToString() + IDAB + "/";

            IsWebSite = commonInformation.IsWebSite();
        }
    }
}
