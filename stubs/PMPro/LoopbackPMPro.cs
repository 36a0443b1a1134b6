// Stand-in for a PM Pro (password manager) server, which can't be had: a small HTTP server on 127.0.0.1 that answers, to an API token it holds, the IDs of a resource's account and the account's password.
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

namespace PMPro.Loopback
{
    public sealed class LoopbackPMPro : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly HashSet<string> tokens = new HashSet<string>();
        private readonly List<(string Resource, string Account, string Password)> accounts = new List<(string, string, string)>();

        private LoopbackPMPro(int port)
        {
            Url = $"http://127.0.0.1:{port}";
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            _ = ServeAsync();
        }

        public string Url { get; }

        public static LoopbackPMPro Start()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return new LoopbackPMPro(port);
        }

        /// <summary>An API token the server accepts.</summary>
        public void AddToken(string token)
        {
            lock (tokens)
            {
                tokens.Add(token);
            }
        }

        public void AddAccount(string resourceName, string accountName, string password)
        {
            lock (accounts)
            {
                accounts.Add((resourceName, accountName, password));
            }
        }

        public void Dispose()
        {
            listener.Close();
        }

        private async Task ServeAsync()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception ex) when (ex is HttpListenerException || ex is ObjectDisposedException)
                {
                    return;
                }

                (int status, JObject details, string message) = Answer(context.Request);
                JObject body = new JObject
                {
                    ["operation"] = new JObject
                    {
                        ["result"] = new JObject { ["status"] = status == 200 ? "Success" : "Failed", ["message"] = message },
                        ["Details"] = details
                    }
                };
                byte[] bytes = Encoding.UTF8.GetBytes(body.ToString());
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json";
                await context.Response.OutputStream.WriteAsync(bytes);
                context.Response.Close();
            }
        }

        /// <summary>
        /// GET /restapi/json/v1/resources/getResourceIdAccountId?RESOURCENAME=..&amp;ACCOUNTNAME=..
        /// and GET /restapi/json/v1/resources/{resource id}/accounts/{account id}/password, each
        /// with the API token in the AUTHTOKEN header; the IDs are the indexes of the account.
        /// </summary>
        private (int, JObject, string) Answer(HttpListenerRequest request)
        {
            lock (tokens)
            {
                if (!tokens.Contains(request.Headers["AUTHTOKEN"] ?? string.Empty))
                {
                    return (401, null, "Invalid API token");
                }
            }

            Match password = Regex.Match(request.Url.AbsolutePath, "^/restapi/json/v1/resources/([0-9]{1,9})/accounts/([0-9]{1,9})/password$");
            lock (accounts)
            {
                if (request.Url.AbsolutePath == "/restapi/json/v1/resources/getResourceIdAccountId")
                {
                    int index = accounts.FindIndex(a => a.Resource == request.QueryString["RESOURCENAME"] && a.Account == request.QueryString["ACCOUNTNAME"]);
                    return index < 0
                        ? (404, null, "Resource or account not found")
                        : (200, new JObject { ["RESOURCEID"] = index.ToString(), ["ACCOUNTID"] = index.ToString() }, "Resource ID and account ID fetched");
                }

                if (password.Success && password.Groups[1].Value == password.Groups[2].Value && int.Parse(password.Groups[1].Value) < accounts.Count)
                {
                    return (200, new JObject { ["PASSWORD"] = accounts[int.Parse(password.Groups[1].Value)].Password }, "Password fetched");
                }
            }

            return (404, null, "Not found");
        }
    }
}
