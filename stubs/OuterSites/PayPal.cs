// Stand-in for PayPal's payment pages and IPN check (appSetting PaypalURL, /cgi-bin/webscr), written for this project.
// - A cart or buy-now request (cmd=_cart or _xclick) shows what the site sends: each item and its amount, the
//   currency, the business, custom, the option selections and the return and notify addresses. Nobody pays here.
// - The IPN check (cmd=_notify-validate) answers INVALID, so a payment counts as unpaid, unless a test's own call
//   (POST /complete with the fields of that IPN) has marked the payment completed: then VERIFIED.
// - It never posts an IPN by itself: a test posts the IPN to the site's handler, as PayPal would.
using System.Collections.Concurrent;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Text;

namespace OuterSites
{
    public class PayPal
    {
        private readonly ConcurrentDictionary<string, bool> completed = new ConcurrentDictionary<string, bool>();

        public void Answer(HttpListenerContext context)
        {
            NameValueCollection fields = Program.Fields(context.Request);
            if (context.Request.Url.AbsolutePath == "/complete")
            {
                completed[Message(fields)] = true;
                Program.Write(context.Response, "text/plain", "COMPLETED");
            }
            else if (fields["cmd"] == "_notify-validate")
            {
                Program.Write(context.Response, "text/plain", completed.ContainsKey(Message(fields)) ? "VERIFIED" : "INVALID");
            }
            else
            {
                Program.Write(context.Response, "text/html; charset=utf-8", Cart(fields));
            }
        }

        // an IPN's fields without cmd, in a fixed order
        private static string Message(NameValueCollection fields)
        {
            return string.Join("&", fields.AllKeys.Where(k => k != "cmd").OrderBy(k => k).Select(k => k + "=" + fields[k]));
        }

        private static string Cart(NameValueCollection fields)
        {
            StringBuilder page = new StringBuilder("<html><head><title>PayPal stand-in</title></head><body><h2>PayPal stand-in: ");
            page.Append(WebUtility.HtmlEncode(fields["cmd"])).Append("</h2><table border=\"1\">");
            foreach (string key in fields.AllKeys)
            {
                page.Append("<tr><td>").Append(WebUtility.HtmlEncode(key)).Append("</td><td class=\"").Append(WebUtility.HtmlEncode(key))
                    .Append("\">").Append(WebUtility.HtmlEncode(fields[key])).Append("</td></tr>");
            }
            page.Append("</table><p>Payments are not taken here.</p><p><a href=\"").Append(WebUtility.HtmlEncode(fields["return"]))
                .Append("\">Return to the merchant</a></p></body></html>");
            return page.ToString();
        }
    }
}
