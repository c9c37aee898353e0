using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using Zero.WebHelper;
using Zero.Core;
using Zero.Core.Services;
using Zero.Core.Infrastructure;
using Zero.DatabaseProvider;
using Unity;

namespace QuadaVan
{
    public class Global : System.Web.HttpApplication
    {
        private IUnityContainer getContainer()
        {
            return (IUnityContainer)Application["container"];
        }

        protected void Application_Start(object sender, EventArgs e)
        {
            this.Application.Add("container", new ContainerFactory().GetZeroContainer());
            Application["IsShowPurchaseSoft"] = this.getContainer().Resolve<ICommonInformation>().IsShowPurchaseSoft();
            //防火墙
            Entities db = new Entities();
            var data = db.TInfor.FirstOrDefault(c => c.FKey == "UserCount");
            int v = 0;
            if (data != null)
            {
                int.TryParse(data.FValue, out v);
            }
            if (v == 5)
            {
                Application["OpenFirewallPending"] = true;
            }
        }

        protected void Session_Start(object sender, EventArgs e)
        {

        }

        protected void Application_BeginRequest(object sender, EventArgs e)
        {
            if (true.Equals(Application["OpenFirewallPending"]))
            {
                Application.Lock();
                try
                {
                    if (true.Equals(Application["OpenFirewallPending"]))
                    {
                        Application["OpenFirewallPending"] = false;
                        Firewall firewall = new Firewall();
                        firewall.Port = System.Web.HttpContext.Current.Request.Url.Port;
                        firewall.OpenFirewall();
                    }
                }
                finally
                {
                    Application.UnLock();
                }
            }

        }

        protected void Application_AuthenticateRequest(object sender, EventArgs e)
        {

        }

        protected void Application_Error(object sender, EventArgs e)
        {

        }

        protected void Session_End(object sender, EventArgs e)
        {

        }

        protected void Application_End(object sender, EventArgs e)
        {

        }
    }
}
