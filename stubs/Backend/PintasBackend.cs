// Stand-in for the maker's web service (licence, update and AI gateway), which can't be had: a small HTTP server on
// 127.0.0.1, not the real service. It refuses every licence activation, heartbeat and AI-config request, whatever the
// key; it answers update checks with the manifest read from the file given when it starts; and it plays the AI gateway
// as a plain stand-in for a language model, answering `{"content": …}` with the last user message of the request.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web.Script.Serialization;

namespace Pintas.Backend
{
    public sealed class PintasBackend : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string manifestPath;
        private readonly JavaScriptSerializer json = new JavaScriptSerializer();

        /// <summary>Starts listening on 127.0.0.1:<paramref name="port"/> (0: a free port).</summary>
        public PintasBackend(string manifestPath = null, int port = 0)
        {
            this.manifestPath = manifestPath;
            if (port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            BaseUrl = "http://127.0.0.1:" + port;
            listener.Prefixes.Add(BaseUrl + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true, Name = "Pintas backend stand-in" }.Start();
        }

        public string BaseUrl { get; }

        public static string ActivationRefusal(string licenseKey) =>
            "Aktivasi ditolak: kunci lisensi \"" + licenseKey + "\" tidak terdaftar atau tidak aktif untuk perangkat ini.";

        public static string HeartbeatRefusal(string licenseKey) =>
            "Verifikasi ditolak: lisensi \"" + licenseKey + "\" tidak aktif di server.";

        public void Dispose()
        {
            try { listener.Close(); } catch { }
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch { return; }
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            int status;
            object reply;
            try
            {
                string body;
                using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8)) body = reader.ReadToEnd();
                IDictionary request = body.Length > 0 ? json.DeserializeObject(body) as IDictionary : null;
                string licenseKey = request?["licenseKey"] as string ?? "";
                string route = context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath.TrimEnd('/');
                switch (route)
                {
                    case "POST /api/license/activate":
                        status = 403;
                        reply = Refusal(ActivationRefusal(licenseKey));
                        break;
                    case "POST /api/license/heartbeat":
                        status = 403;
                        reply = Refusal(HeartbeatRefusal(licenseKey));
                        break;
                    case "POST /api/ai/config":
                        status = 403;
                        reply = Refusal("Konfigurasi AI hanya tersedia untuk lisensi aktif.");
                        break;
                    case "GET /api/update/latest":
                        if (manifestPath == null || !File.Exists(manifestPath))
                        {
                            Send(context, 404, json.Serialize(new Dictionary<string, object> { { "message", "Belum ada informasi pembaruan di server." } }));
                            return;
                        }
                        Send(context, 200, File.ReadAllText(manifestPath, Encoding.UTF8));
                        return;
                    case "POST /api/ai/chat":
                        string lastUser = ((request?["messages"] as IEnumerable) ?? new object[0]).OfType<IDictionary>()
                            .Where(m => (m["role"] as string) == "user").Select(m => m["content"] as string).LastOrDefault();
                        if (string.IsNullOrEmpty(lastUser))
                        {
                            status = 400;
                            reply = new Dictionary<string, object> { { "message", "Permintaan AI tidak berisi pesan pengguna." } };
                        }
                        else
                        {
                            status = 200;
                            reply = new Dictionary<string, object> { { "content", lastUser }, { "model", request["model"] } };
                        }
                        break;
                    default:
                        status = 404;
                        reply = new Dictionary<string, object> { { "message", "Rute tidak dikenal: " + route } };
                        break;
                }
            }
            catch (Exception ex)
            {
                status = 400;
                reply = new Dictionary<string, object> { { "message", "Permintaan tidak dapat dibaca: " + ex.Message } };
            }
            Send(context, status, json.Serialize(reply));
        }

        private static Dictionary<string, object> Refusal(string message) =>
            new Dictionary<string, object> { { "success", false }, { "status", "invalid" }, { "message", message } };

        private static void Send(HttpListenerContext context, int status, string body)
        {
            try
            {
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
            catch { }
        }

        /// <summary>Pintas.Backend.exe [--port N] [--manifest update.json]: serves until Ctrl+C.</summary>
        public static void Main(string[] args)
        {
            int port = 0;
            string manifest = null;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port") port = int.Parse(args[i + 1]);
                else if (args[i] == "--manifest") manifest = args[i + 1];
            }
            using (PintasBackend backend = new PintasBackend(manifest, port))
            {
                Console.WriteLine(backend.BaseUrl);
                ManualResetEvent stop = new ManualResetEvent(false);
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
                stop.WaitOne();
            }
        }
    }
}
