// Stand-in for the product's official site (appSetting OfficalSite), written for this project.
// - The activation relay of the desktop edition (/Ajax/Soft/SaveActivation.ashx) always refuses, in the site's own
//   error answer: this licence-server stand-in activates nothing.
// - The installers (/download/...) and the user manual (/WorldUpload/...) are the product's own builds, which are not
//   in the tree: Not Found.
// - Every other address (such as PayPal's return and notify addresses, which the code builds from OfficalSite) is the
//   site itself: redirected (307, method and body kept) to the same path and query on the site.
using System.Net;

namespace OuterSites
{
    public class OfficialSite
    {
        private readonly string site;

        public OfficialSite(string site)
        {
            this.site = site;
        }

        public void Answer(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath;
            if (path == "/Ajax/Soft/SaveActivation.ashx")
            {
                Program.Write(context.Response, "text/plain",
                    "{\"type\":\"Error\",\"message\":{\"Key\":\"\",\"Value\":\"The official site refuses this activation.\",\"ControlName\":\"\"}}");
            }
            else if (path.StartsWith("/download/") || path.StartsWith("/WorldUpload/"))
            {
                context.Response.StatusCode = 404;
            }
            else
            {
                context.Response.StatusCode = 307;
                context.Response.RedirectLocation = site + context.Request.Url.PathAndQuery;
            }
        }
    }
}
