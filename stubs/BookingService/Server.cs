// Stands in for the booking service the add-in talks to (AppEnviroment.Server and UpdateServer):
// an HTTP server on 127.0.0.1 that answers /GetAuthenticationToken, /KeepAlive, /GetItemsByFilter,
// /GetItem, /CreateItem, /UpdateItem, /DeleteItem, /UpdateSeries, /DeleteSeries and the update file,
// reading the form or query parameters callType, token, resource and data (JSON) and replying in
// the {status, statusMessage, details} envelope the add-in's DTOs read.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BookingService
{
    /// <summary>A failure the service reports in its envelope: status 1 error, 2 authentication failed.</summary>
    public class ApiException : Exception
    {
        public int Status { get; }
        public ApiException(int status, string message) : base(message) { Status = status; }
    }

    public class Server
    {
        private HttpListener _listener;
        private readonly Store _store;
        private Thread _thread;

        public int Port { get; private set; }

        /// <summary>What the service holds; lock it while changing it, as requests do.</summary>
        public Store Store => _store;

        public Server(string seedPath)
        {
            _store = new Store(Store.Parse(File.ReadAllText(seedPath)));
        }

        public void Start(int port)
        {
            // A new listener each time, so that a stopped service can be started again.
            Port = port;
            _listener = new HttpListener();
            _listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            _listener.Prefixes.Add("http://localhost:" + port + "/");
            _listener.Start();
            _thread = new Thread(Listen) { IsBackground = true };
            _thread.Start();
        }

        public void Stop()
        {
            _listener.Stop();
            _listener.Close();
            _thread?.Join(2000);
        }

        private void Listen()
        {
            var listener = _listener;
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; } // the listener was stopped
                ThreadPool.QueueUserWorkItem(_ => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            try
            {
                var raw = context.Request.RawUrl;
                var path = raw.Split('?')[0].TrimEnd('/');
                var parameters = ParseForm(raw.Contains("?") ? raw.Substring(raw.IndexOf('?') + 1) : "");
                if (context.Request.HasEntityBody)
                    using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                        foreach (var pair in ParseForm(reader.ReadToEnd())) parameters[pair.Key] = pair.Value;

                var endpoint = path.Substring(path.LastIndexOf('/') + 1);
                string body;
                lock (_store) body = Answer(endpoint, parameters);
                Write(context.Response, body == null ? 404 : 200, body ?? "{\"status\":1,\"statusMessage\":\"Not found\"}");
            }
            catch (Exception ex)
            {
                try { Write(context.Response, 500, Envelope(1, ex.Message, new JObject { ["errors"] = new JArray(ex.Message) })); }
                catch (Exception) { }
            }
        }

        private static void Write(HttpListenerResponse response, int status, string body)
        {
            var bytes = Encoding.UTF8.GetBytes(body);
            response.StatusCode = status;
            response.ContentType = "application/json; charset=utf-8";
            response.ContentLength64 = bytes.Length;
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
        }

        private static Dictionary<string, string> ParseForm(string text)
        {
            var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var part in text.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var eq = part.IndexOf('=');
                var key = Uri.UnescapeDataString((eq < 0 ? part : part.Substring(0, eq)).Replace('+', ' '));
                result[key] = eq < 0 ? "" : Uri.UnescapeDataString(part.Substring(eq + 1).Replace('+', ' '));
            }
            return result;
        }

        private static string Envelope(int status, string message, JToken details)
        {
            return new JObject { ["status"] = status, ["statusMessage"] = message, ["details"] = details }.ToString(Formatting.None);
        }

        /// <summary>Returns the reply body for an endpoint, or null for a path the service does not have.</summary>
        private string Answer(string endpoint, IDictionary<string, string> parameters)
        {
            string Param(string name) => parameters.TryGetValue(name, out var value) ? value : null;
            try
            {
                if (endpoint.EndsWith(".json", StringComparison.OrdinalIgnoreCase))
                    return _store.UpdateFile?.ToString(Formatting.None);

                var data = string.IsNullOrEmpty(Param("data")) ? new JObject() : ParseData(Param("data"));
                switch (endpoint.ToLowerInvariant())
                {
                    case "getauthenticationtoken":
                        // A refusal carries no errors list, so that the add-in reads its status 2 (authentication failed).
                        var session = _store.SignIn((string)data["username"], (string)data["password"]);
                        return session == null ? Envelope(2, "Invalid user name or password", new JObject()) : Envelope(0, "Success", session);
                    case "keepalive":
                    case "getitemsbyfilter":
                    case "getitem":
                    case "createitem":
                    case "updateitem":
                    case "updateseries":
                    case "deleteitem":
                    case "deleteseries":
                        break;
                    default:
                        return null;
                }
                if (!string.Equals(Param("callType"), "json", StringComparison.OrdinalIgnoreCase))
                    throw new ApiException(1, "Unsupported callType");
                if (!_store.IsValidToken(Param("token")))
                    throw new ApiException(2, "Invalid or expired token");
                if (endpoint.Equals("keepalive", StringComparison.OrdinalIgnoreCase))
                    return Envelope(0, "Success", _store.Renew(Param("token")));

                var resource = Param("resource");
                if (string.IsNullOrEmpty(resource)) throw new ApiException(1, "Missing resource");
                switch (endpoint.ToLowerInvariant())
                {
                    case "getitemsbyfilter":
                        var items = new JArray(_store.Query(resource, data));
                        return Envelope(0, "Success", new JObject { ["itemsReturned"] = items.Count, ["items"] = items });
                    case "getitem":
                        return Envelope(0, "Success", _store.Get(resource, data));
                    case "createitem":
                        return Envelope(0, "Success", _store.Create(resource, data));
                    case "updateitem":
                    case "updateseries":
                        return Envelope(0, "Success", _store.Update(resource, data));
                    default:
                        return Envelope(0, "Success", _store.Delete(resource, data));
                }
            }
            catch (ApiException ex)
            {
                return Envelope(ex.Status, ex.Message, new JObject { ["errors"] = new JArray(ex.Message) });
            }
        }

        private static JObject ParseData(string text)
        {
            try { return Store.Parse(text); }
            catch (JsonException ex) { throw new ApiException(1, "Malformed data: " + ex.Message); }
        }
    }
}
