// Stand-in for the WhatsApp sending service, which can't be had here: an HTTP server on 127.0.0.1
// that records each message sent to /api/send.php in an outbox file (number, type, message and
// media address, tab-separated, one a line) and answers 200; without a number, instance_id or
// access_token it answers 400 and records nothing.
// Start: mono WhatsApp.exe [port, default 8081] [outbox file, default outbox.txt]
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;

namespace ElectroNotify.Stubs
{
    public class WhatsAppStandIn
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8081;
            Start(port, args.Length > 1 ? args[1] : "outbox.txt");
            Console.WriteLine("WhatsApp sending service stand-in listening on http://127.0.0.1:" + port + "/api/send.php");
            Thread.Sleep(Timeout.Infinite);
        }

        public static HttpListener Start(int port, string outbox)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context = listener.GetContext();
                    var query = context.Request.QueryString;
                    bool send = context.Request.Url.AbsolutePath == "/api/send.php";
                    bool complete = new[] { "number", "instance_id", "access_token" }.All(key => !string.IsNullOrEmpty(query[key]));
                    if (send && complete)
                        File.AppendAllText(outbox, string.Join("\t", query["number"], query["type"], (query["message"] ?? "").Replace("\n", "\\n"), query["media_url"]) + "\n");
                    context.Response.StatusCode = !send ? 404 : complete ? 200 : 400;
                    context.Response.Close();
                }
            }) { IsBackground = true }.Start();
            return listener;
        }
    }

    /// <summary>
    /// Sends the requests for the service's own address to the stand-in, path and query unchanged:
    /// WebRequest.RegisterPrefix("https://whitelable.website/", new WhatsAppRedirect(port)).
    /// </summary>
    public class WhatsAppRedirect : IWebRequestCreate
    {
        readonly int port;

        public WhatsAppRedirect(int port)
        {
            this.port = port;
        }

        public WebRequest Create(Uri uri)
        {
            return WebRequest.Create("http://127.0.0.1:" + port + uri.PathAndQuery);
        }
    }
}
