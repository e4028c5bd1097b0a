// Stand-ins for the two web services Drag Racing Mobile posts to, in one small HTTP server that the
// program reaches as its proxy (http_proxy=http://127.0.0.1:<port>/):
//  - akt.php, the activation server: a licence server is not rebuilt, so it always refuses.
//  - add.php, the results server: stores each uploaded run as a file (its form data) in the store
//    folder and answers "Upload erfolgreich", or "Fahrt wurde schon upgeloaded!!!" when that
//    device's run (deviceid + StartDatum) is already stored.
// Usage: mono DragRacingWeb.exe [port (8080)] [store folder (./uploads)]
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace DragRacingWeb
{
    public class WebStandIn
    {
        readonly string folder;
        HttpListener listener;

        public WebStandIn(string folder)
        {
            this.folder = folder;
        }

        /// <summary>The reply to a POST of form data to the page (the last part of the URL path).</summary>
        public string Answer(string page, string body)
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            foreach (string pair in body.Split('&'))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0)
                    form[pair.Substring(0, eq)] = Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
            }
            switch (page)
            {
                case "akt.php":
                    return "Aktivierung abgelehnt";
                case "add.php":
                    string deviceid, datum;
                    if (!form.TryGetValue("deviceid", out deviceid) || !form.TryGetValue("StartDatum", out datum)
                        || !form.ContainsKey("geschwindigkeit"))
                        return "Fehlende Daten";
                    string file = Path.Combine(folder, Regex.Replace(deviceid + "-" + datum, "[^0-9A-Za-z-]", "_") + ".txt");
                    lock (this)
                    {
                        if (File.Exists(file))
                            return "Fahrt wurde schon upgeloaded!!!";
                        Directory.CreateDirectory(folder);
                        File.WriteAllText(file, body);
                    }
                    return "Upload erfolgreich";
            }
            return null;
        }

        /// <summary>Serves on the given local port until Stop; any host name is accepted.</summary>
        public void Start(int port)
        {
            listener = new HttpListener();
            listener.Prefixes.Add("http://*:" + port + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                string body;
                using (StreamReader sr = new StreamReader(ctx.Request.InputStream, Encoding.ASCII))
                    body = sr.ReadToEnd();
                string page = ctx.Request.Url.Segments[ctx.Request.Url.Segments.Length - 1];
                string reply = Answer(page, body);
                Console.WriteLine(ctx.Request.HttpMethod + " " + ctx.Request.Url + " -> " + (reply ?? "404"));
                ctx.Response.StatusCode = reply == null ? 404 : 200;
                byte[] bytes = Encoding.UTF8.GetBytes(reply ?? "not found");
                ctx.Response.ContentType = "text/plain; charset=utf-8";
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
        }

        static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
            string folder = args.Length > 1 ? args[1] : Path.Combine(Environment.CurrentDirectory, "uploads");
            WebStandIn web = new WebStandIn(folder);
            web.Start(port);
            Console.WriteLine("Drag Racing web stand-in on port " + port + ", uploads in " + folder);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
