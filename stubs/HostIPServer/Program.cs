// Stand-in for the HostIP web service, which can't be reached here: an HttpListener on localhost that
// answers GET /?ip=ADDRESS from GeoLiteCity.dat through the GeoIP stand-in, in the XML that
// HostIP.NodeInfoLookupService reads. Usage: HostIPServer [PORT], by default 8642.
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Security;
using System.Text;
using System.Threading;

namespace HostIPServer
{
    public static class Program
    {
        public const int DefaultPort = 8642;

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : DefaultPort;
            Start(port);
            Console.WriteLine("HostIP stand-in listening on port " + port);
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Starts answering on a background thread; disposing the listener stops it.
        /// </summary>
        public static HttpListener Start(int port)
        {
            LookupService service = new LookupService(Path.Combine(AppContext.BaseDirectory, "GeoLiteCity.dat"));
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://localhost:" + port + "/");
            listener.Start();
            new Thread(() => Serve(listener, service)) { IsBackground = true }.Start();
            return listener;
        }

        private static void Serve(HttpListener listener, LookupService service)
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception) when (!listener.IsListening)
                {
                    return;
                }
                IPAddress address;
                Location location = IPAddress.TryParse(context.Request.QueryString["ip"], out address) ? service.getLocation(address) : null;
                byte[] body = Encoding.UTF8.GetBytes(ToXml(location));
                context.Response.ContentType = "text/xml";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        private static string ToXml(Location location)
        {
            string hostip = "";
            if (location != null)
            {
                string name = location.region.Length == 0 ? location.city : location.city + ", " + location.region;
                hostip = string.Format(CultureInfo.InvariantCulture,
                    "<Hostip><gml:name>{0}</gml:name><countryName>{1}</countryName><gml:coordinates>{2},{3}</gml:coordinates></Hostip>",
                    SecurityElement.Escape(name), SecurityElement.Escape(location.countryName), location.longitude, location.latitude);
            }
            return "<?xml version=\"1.0\" encoding=\"UTF-8\"?><HostipLookupResultSet xmlns=\"http://www.hostip.info/api\" xmlns:gml=\"http://www.opengis.net/gml\">"
                + hostip + "</HostipLookupResultSet>";
        }
    }
}
