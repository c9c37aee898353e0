using System;
using System.Web;
using Zero.WebHelper;

namespace QuadaVan.Main
{
    /// <summary>
    /// 退出: 清除会话及 Keep/IDAB/IDUser/Token cookie, 回到登录页
    /// </summary>
    public partial class Logout : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Session.Abandon();
            foreach (string name in new[] { "Keep", "IDAB", "IDUser", "Token" })
            {
                Response.Cookies.Add(new HttpCookie(name, "") { Expires = DateTime.Now.AddDays(-1) });
            }
            Response.Redirect(RequestHelper.GetPath() + "Main/Login.aspx");
        }
    }
}
