/*
 * Creates or updates an account row (TAccount) in the account book held in the session, in answer
 * to an AJAX post. The row id comes from the request: if a matching row exists in that book, its
 * fields are overwritten from the request; otherwise a new row is built. Before saving, the code
 * checks three things. On edit, an account already in use must keep its nature. Single-use natures
 * must not already be held by another account. The code must be unique in the book. The first
 * failed check writes a JSON error and stops. On success it writes JSON with the URL of the
 * account edit page.
 */
using System.Linq;
using System.Web;
using Zero.WebHelper;
using Zero.Core.Model;
using Zero.Core.Services;
using Zero.DatabaseProvider;
using Zero.Core.Infrastructure;
using Unity;
using System.Threading;
using System.Globalization;

namespace QuadaVan.Ajax.Base
{
    /// <summary>
    /// 保存科目信息
    /// </summary>
    [System.Web.Services.WebService(Namespace = "http://tempuri.org/")]
    [System.Web.Services.WebServiceBinding(ConformsTo = System.Web.Services.WsiProfiles.BasicProfile1_1)]
    public class SaveAccount : IHttpHandler, System.Web.SessionState.IRequiresSessionState
    {

        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";

            // An id that matches no row in the current book sends the request down the create
            // branch.
            long id = RequestHelper.GetLong("FIDAcct");

            Entities ctx = new Entities();

            //获得公共信息service
            ICommonInformation Service = Helper.getContainer().Resolve<CommonInformation>();

            //获得科目service
            IAccountService AccountService = Helper.getContainer().Resolve<AccountService>();

            //获得账套service
            IAccountBookService AccountBookService = Helper.getContainer().Resolve<AccountBookService>();

            //语言浏览器
            string language = Service.GetLanguage();
            // The culture is set before any resource strings are read, so the error messages from
            // Resources.InventoryText come out in the session's language.
            Thread.CurrentThread.CurrentCulture = new CultureInfo(language);
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(language);

            long idab = Service.GetSessionIDAB();
            // The lookup matches only accounts in the session's book, so an id from another book
            // is handled like a missing one and leads to creation.
            TAccount model = ctx.TAccount.FirstOrDefault(c => c.FIDAcct == id && c.FIDAB == idab);
            AccountBook accountBook = AccountBookService.GetAccountBookByIDAB(idab);

            if (model != null)
            {
                //修改
                string Nature = model.FNONature;
                // The old nature is captured before request values overwrite the tracked entity.
                // The checks below compare against it, and nothing is written to the database
                // until SaveChanges, so every early return leaves the row unchanged.
                model.FIDAccountLevel = RequestHelper.GetLong("FIDAccountLevel", 0);
                model.FNO = RequestHelper.GetString("FNO");
                model.FName = RequestHelper.GetString("FName");
                model.FNO = RequestHelper.GetString("FNO");
                model.FNONature = RequestHelper.GetString("FNONature");
                model.FIsDefault = RequestHelper.GetShort("FIsDefault");

                //如果该科目已经被使用，则不可以修改科目性质。
                if (AccountService.IsUsed(idab, id) && Nature != model.FNONature)
                {
                    // The book's Cpafirm value only picks between two wordings of the same error,
                    // both pointing the client at the FNONature field.
                    if (accountBook.Cpafirm == "p")
                    {
                        context.Response.Write(Json.Get(JsonHelper.GetErrorJson(Resources.InventoryText.EditAccountMsgCannotChangeP, "FNONature")));
                    }
                    else
                    {
                        context.Response.Write(Json.Get(JsonHelper.GetErrorJson(Resources.InventoryText.EditAccountMsgCannotChangeE, "FNONature")));
                    }
                    return;
                }

                // The check runs only when the nature changed, so re-saving an account that
                // already holds a single-use nature does not collide with itself.
                if (Nature != model.FNONature && NatureTaken(AccountService, idab, model.FNONature))
                {
                    context.Response.Write(Json.Get(JsonHelper.GetErrorJson(Resources.InventoryText.MsgNatureCannotCreate, "FNONature")));
                    return;
                }

                //是否重复验证
                TAccount tAccount = ctx.TAccount.FirstOrDefault(c => c.FIDAB == idab && c.FNO == model.FNO && c.FIDAcct != model.FIDAcct);
                // The account's own id is excluded, so keeping the same code passes, while reusing
                // another account's code in the same book fails.
                if (tAccount != null)
                {
                    if (accountBook.Cpafirm == "p")
                    {
                        context.Response.Write(Json.Get(JsonHelper.GetErrorJson(Resources.InventoryText.MsgItemCodeExisted, "FNO")));
                    }
                    else
                    {
                        context.Response.Write(Json.Get(JsonHelper.GetErrorJson(Resources.InventoryText.MsgAccountNoExisted, "FNO")));
                    }
                    return;
                }

                // Persists the edits made to the tracked model.
                ctx.SaveChanges();
            }
            else
            {
                //新增
                string Nature = RequestHelper.GetString("FNONature");
                TAccount tAccount = new TAccount();
                tAccount.FIDAB = idab;
                tAccount.FIDAccountLevel = RequestHelper.GetLong("FIDAccountLevel", 0);
                tAccount.FNO = RequestHelper.GetString("FNO");
                tAccount.FName = RequestHelper.GetString("FName");
                tAccount.FNO = RequestHelper.GetString("FNO");
                tAccount.FNONature = RequestHelper.GetString("FNONature");
                tAccount.FIsDefault = RequestHelper.GetShort("FIsDefault");

                // On create, the single-use nature check always runs, because there is no previous
                // nature to compare with.
                if (NatureTaken(AccountService, idab, Nature))
                {
                    context.Response.Write(Json.Get(JsonHelper.GetErrorJson(Resources.InventoryText.MsgNatureCannotCreate, "FNONature")));
                    return;
                }

                tAccount.FIDAccountLevel = RequestHelper.GetLong("FIDAccountLevel", 0);
                //获取当前科目代码（因为担心cpa与企业记录的科目编码不一致，如果企业有子公司的话）
                Account account = AccountService.GetAccount(idab, tAccount.FNO);

                // Any account found with this code in the book counts as a duplicate.
                if (account != null)
                {
                    if (accountBook.Cpafirm == "p")
                    {
                        context.Response.Write(Json.Get(JsonHelper.GetErrorJson(Resources.InventoryText.MsgItemCodeExisted, "FNO")));
                    }
                    else
                    {
                        context.Response.Write(Json.Get(JsonHelper.GetErrorJson(Resources.InventoryText.MsgAccountNoExisted, "FNO")));
                    }
                    return;
                }

                // The new row is added to the context only after every check has passed.
                ctx.AddToTAccount(tAccount);

                ctx.SaveChanges();
            }

            // Both the edit and create paths reach here only on success.
            context.Response.Write(Json.Get(JsonHelper.GetUrlJson(RequestHelper.GetPath() + "Base/AccountEdit.aspx")));
        }

        // 应付、应收、应付税、应收税、留存收益各只能有一个科目: 该性质已为一个科目所用
        private static bool NatureTaken(IAccountService accountService, long idab, string nature)
        {
            // Returns true only when the nature is one of the five single-use natures and the
            // service finds an account already holding it in this book. For any other nature, the
            // && short-circuits, so the service is never queried and the result is false.
            return (nature == AccountNature.AccountsPayable
                || nature == AccountNature.AccountsReceivable
                || nature == AccountNature.TaxPayable
                || nature == AccountNature.TaxReceivable
                || nature == AccountNature.RetainedEarnings)
                && accountService.GetAccountByNature(idab, nature) != null;
        }

        /// <summary>
        /// Returning false makes ASP.NET create a new handler instance for each request.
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
