/*
 * Loads the data for a report search page on each load. It resolves its services from the Unity
 * container returned by Helper.getContainer() and checks access to the "Various Analysis Reports"
 * group. It then fetches a project table for the session's account book into the protected dt
 * field.
 */
using System;
using System.Data;
using System.Web.UI.HtmlControls;

using Unity;

using Zero.WebHelper;
using Zero.Core.Services;

namespace QuadaVan.Report {
    public partial class PPLSearch : BasePage {
        protected ICommonInformation commonInformation;

        protected IAccountBookService accountBookService;
        protected ICurrencyService currencyService;
        protected IReportService reportService;
        protected IAccountService accountService;
        protected ISystemProfileService systemProfileService;

        protected DataTable dt;

        protected HtmlForm form1;

        protected void Page_Load(
            object sender,
            EventArgs e
        ) {
            this.commonInformation = Helper.getContainer().Resolve<CommonInformation>();
            this.accountBookService = Helper.getContainer().Resolve<AccountBookService>();
            this.currencyService = Helper.getContainer().Resolve<CurrencyService>();
            this.reportService = Helper.getContainer().Resolve<ReportService>();
            this.accountService = Helper.getContainer().Resolve<AccountService>();
            this.systemProfileService = Helper.getContainer().Resolve<SystemProfileService>();
            this.commonInformation.CheckAccessReport("Various Analysis Reports");

            // commonInformation has to be resolved before this line, because it supplies the
            // session account book ID that scopes the project query.
            this.dt = this.reportService.getProject(this.commonInformation.GetSessionIDAB());
        }
    }
}
