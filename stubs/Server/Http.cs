// Stand-in for the game server: its web API on HTTP (locales, translations, countries, OAuth uid,
// avatar upload) and the images behind every URL it hands out (a 1x1 PNG unless uploaded); HTTPS
// on 443 with the certificate of the README's one-time setting, passed on to the same handlers.
// Tokens and uploads are taken over HTTPS only.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace Server
{
    public partial class GameServer
    {
        protected static readonly byte[] Png = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");
        protected static readonly string[][] Locales = { new[] { "1", "ru", "Русский" }, new[] { "2", "en", "English" } };
        protected readonly JArray countries;
        protected readonly ConcurrentDictionary<string, byte[]> uploads = new ConcurrentDictionary<string, byte[]>();
        protected HttpListener http;
        public const int HttpsPort = 443;
        public const string CertFile = "/usr/local/share/ca-certificates/game-server.crt", KeyFile = "/etc/ssl/private/game-server.key";
        protected TcpListener https;
        // The local ports of the connections that PassOn opens to the HTTP port.
        protected readonly ConcurrentDictionary<int, bool> passed = new ConcurrentDictionary<int, bool>();
        protected int uploadSeq;

        protected void StartHttp()
        {
            http = new HttpListener();
            http.Prefixes.Add("http://+:" + httpPort + "/");
            http.Start();
            new Thread(() =>
            {
                while (running && http.IsListening)
                {
                    try
                    {
                        HttpListenerContext ctx = http.GetContext();
                        ThreadPool.QueueUserWorkItem(_ => Serve(ctx));
                    }
                    catch (Exception)
                    {
                        return;
                    }
                }
            }) { IsBackground = true }.Start();

            X509Certificate2 certificate = X509Certificate2.CreateFromPemFile(CertFile, KeyFile);
            https = new TcpListener(IPAddress.Loopback, HttpsPort);
            https.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            https.Start();
            new Thread(() =>
            {
                while (running)
                {
                    try
                    {
                        TcpClient outer = https.AcceptTcpClient();
                        new Thread(() => PassOn(outer, certificate)) { IsBackground = true }.Start();
                    }
                    catch (Exception)
                    {
                        return;
                    }
                }
            }) { IsBackground = true }.Start();
        }

        /// <summary>Ends the TLS of one connection and passes its bytes both ways to the HTTP port.</summary>
        protected void PassOn(TcpClient outer, X509Certificate2 certificate)
        {
            try
            {
                using (outer)
                using (SslStream tls = new SslStream(outer.GetStream()))
                using (TcpClient inner = new TcpClient(IPAddress.Loopback.ToString(), httpPort))
                {
                    int port = ((IPEndPoint)inner.Client.LocalEndPoint).Port;
                    try
                    {
                        tls.AuthenticateAsServer(certificate);
                        passed[port] = true;
                        NetworkStream plain = inner.GetStream();
                        tls.CopyToAsync(plain).ContinueWith(_ => inner.Client.Shutdown(SocketShutdown.Send));
                        plain.CopyTo(tls);
                    }
                    finally
                    {
                        passed.TryRemove(port, out _);
                    }
                }
            }
            catch (Exception e)
            {
                if (Verbose)
                {
                    Console.WriteLine("[server] https: " + e.GetBaseException().Message);
                }
            }
        }

        protected void StopHttp()
        {
            try
            {
                http?.Close();
                https?.Stop();
            }
            catch (ObjectDisposedException)
            {
            }
        }

        protected void Serve(HttpListenerContext ctx)
        {
            string path = ctx.Request.Url.AbsolutePath.TrimEnd('/');
            try
            {
                if (path.StartsWith("/img/"))
                {
                    byte[] png;
                    Answer(ctx, uploads.TryGetValue(path, out png) ? png : Png, "image/png");
                }
                else if (path == "/api/locales")
                {
                    Json(ctx, new { data = Locales.Select(l => new { id = int.Parse(l[0]), code = l[1], title = l[2], flag = Api + "/img/flags/" + l[1] + ".png" }) });
                }
                else if (path.StartsWith("/api/strings/"))
                {
                    string[] locale = Locales.FirstOrDefault(l => l[0] == path.Substring(13)) ?? Locales[0];
                    Answer(ctx, File.ReadAllBytes(Path.Combine(dataDir, "strings." + locale[1] + ".json")), "application/json");
                }
                else if (path == "/api/countries")
                {
                    Json(ctx, new { data = countries.Select(x => new { id = (int)x["id"], title = (string)x["title"] }) });
                }
                else if ((path == "/api/oauth" || path == "/api/upload") && !passed.ContainsKey(ctx.Request.RemoteEndPoint.Port))
                {
                    ctx.Response.StatusCode = 403;
                    Json(ctx, new { result = 6 });
                }
                else if (path == "/api/oauth")
                {
                    string platform = ctx.Request.QueryString["platform"] ?? string.Empty, token = ctx.Request.QueryString["token"] ?? string.Empty;
                    string hash = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(token))).Substring(0, 16).ToLowerInvariant();
                    Json(ctx, token.Length == 0 ? (object)new { result = 5 } : new { result = 0, uid = platform + ":" + hash });
                }
                else if (path == "/api/upload")
                {
                    MemoryStream body = new MemoryStream();
                    ctx.Request.InputStream.CopyTo(body);
                    string file = "/img/avatars/" + Interlocked.Increment(ref uploadSeq) + ".png";
                    uploads[file] = body.Length > 0 ? body.ToArray() : Png;
                    Json(ctx, new { result = 0, data = Api + file });
                }
                else
                {
                    ctx.Response.StatusCode = 404;
                    Json(ctx, new { result = 6 });
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("[server] http " + path + ": " + e.Message);
                try
                {
                    ctx.Response.StatusCode = 500;
                    ctx.Response.Close();
                }
                catch (Exception)
                {
                }
            }
        }

        protected void Json(HttpListenerContext ctx, object body)
        {
            Answer(ctx, Encoding.UTF8.GetBytes(JObject.FromObject(body).ToString(Newtonsoft.Json.Formatting.None)), "application/json");
        }

        protected void Answer(HttpListenerContext ctx, byte[] bytes, string type)
        {
            if (Verbose)
            {
                Console.WriteLine("http " + ctx.Request.Url + " -> " + ctx.Response.StatusCode + ", " + bytes.Length + " bytes");
            }
            ctx.Response.ContentType = type;
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }
    }
}
