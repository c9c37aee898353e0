using System;
using System.Collections;
using System.Linq;
using System.Web;
using Unity;
using Zero.Core.Infrastructure;
using Zero.Core.Model;
using Zero.Core.Services;
using Zero.WebHelper;

namespace QuadaVan.Ajax.Base
{
    /// <summary>
    /// 用户列表 (jqGrid: "", 编号, 名, 姓, 邮箱, 管理员, ID); 超出付费用户数的用户由 GetUsers 删除
    /// </summary>
    public class Users : IHttpHandler, System.Web.SessionState.IRequiresSessionState
    {
        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";
            ICommonInformation c = Helper.getContainer().Resolve<CommonInformation>();
            IUserService service = Helper.getContainer().Resolve<UserService>();
            var rows = service.GetUsers(c.GetSessionIDAB())
                .Select((u, i) => new JsonRow { id = (i + 1).ToString(), cell = new ArrayList { "", u.NO, u.FristName, u.LastName, u.Email, u.IsAdmin, u.IDUser } }).ToList();
            context.Response.Write(Json.Get(new { page = 1, total = 1, records = rows.Count, rows = rows }));
        }

        public bool IsReusable
        {
            get
            {
                return false;
            }
        }
    }

    /// <summary>
    /// 新增用户 (NO, FristName, LastName, Email, Password); 编号与邮箱不能重复
    /// </summary>
    public class SaveUser : IHttpHandler, System.Web.SessionState.IRequiresSessionState
    {
        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";
            ICommonInformation c = Helper.getContainer().Resolve<CommonInformation>();
            IUserService service = Helper.getContainer().Resolve<UserService>();
            User user = new User
            {
                IDAB = c.GetSessionIDAB(),
                NO = RequestHelper.GetString("NO", ""),
                FristName = RequestHelper.GetString("FristName", ""),
                LastName = RequestHelper.GetString("LastName", ""),
                Email = RequestHelper.GetString("Email", ""),
                Password = RequestHelper.GetString("Password", ""),
                Birthday = new DateTime(1900, 1, 1)
            };
            if (service.IsExist(user.NO))
            {
                context.Response.Write(Json.Get(JsonHelper.GetErrorJson(Resources.InventoryText.MsgRepeatNo, "NO")));
                return;
            }
            if (service.IsExistEmail(user.Email))
            {
                context.Response.Write(Json.Get(JsonHelper.GetErrorJson(Resources.Messages.EmailExist, "Email")));
                return;
            }
            service.SaveUser(user);
            context.Response.Write(Json.Get(JsonHelper.GetUrlJson(RequestHelper.GetPath() + "Base/UserList.aspx")));
        }

        public bool IsReusable
        {
            get
            {
                return false;
            }
        }
    }

    /// <summary>
    /// 保存用户的对象访问权限 (idUser, ObjectNO, Operate, IsAccessRight 1/0)
    /// </summary>
    public class SaveAccessRight : IHttpHandler, System.Web.SessionState.IRequiresSessionState
    {
        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/plain";
            ICommonInformation c = Helper.getContainer().Resolve<CommonInformation>();
            IAccessRightService service = Helper.getContainer().Resolve<AccessRightService>();
            long idUser = RequestHelper.GetLong("idUser", 0);
            service.Save(new AccessRight
            {
                IDAB = c.GetSessionIDAB(),
                IDUser = idUser,
                ObjectNO = RequestHelper.GetString("ObjectNO", ""),
                Operate = RequestHelper.GetString("Operate", ""),
                IsAccessRight = RequestHelper.GetString("IsAccessRight", "1") == "1" ? 1 : 0
            });
            context.Response.Write(Json.Get(JsonHelper.GetUrlJson(RequestHelper.GetPath() + "Base/AccessRights.aspx?id=" + idUser)));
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
