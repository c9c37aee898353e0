// Runs the stand-ins for the outside sites that the program calls, each on its own port of 127.0.0.1:
// PayPal (PayPal.cs, appSetting PaypalURL) and the product's official site (OfficialSite.cs, appSetting OfficalSite).
// Usage: OuterSites <PayPal port> <official site port> <the site's address>
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Web;

namespace OuterSites
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Task.WaitAll(Listen(args[0], new PayPal().Answer), Listen(args[1], new OfficialSite(args[2].TrimEnd('/')).Answer));
        }

        private static async Task Listen(string port, Action<HttpListenerContext> answer)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine("listening on 127.0.0.1:" + port);
            while (true)
            {
                HttpListenerContext context = await listener.GetContextAsync();
                _ = Task.Run(() =>
                {
                    try
                    {
                        answer(context);
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e);
                        context.Response.StatusCode = 500;
                    }
                    context.Response.Close();
                });
            }
        }

        // the query and the url-encoded body of a request
        public static NameValueCollection Fields(HttpListenerRequest request)
        {
            NameValueCollection fields = HttpUtility.ParseQueryString(request.Url.Query);
            using (StreamReader reader = new StreamReader(request.InputStream, Encoding.ASCII))
            {
                fields.Add(HttpUtility.ParseQueryString(reader.ReadToEnd()));
            }
            return fields;
        }

        public static void Write(HttpListenerResponse response, string contentType, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            response.ContentType = contentType;
            response.OutputStream.Write(bytes, 0, bytes.Length);
        }
    }
}
