// Stand-in for the online service behind the online drive and online backup, which can't be had: a small HTTP server
// on 127.0.0.1 that holds users, each user's drive data sources and the backups posted to it, and answers JSON.
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

namespace Daldevel.Online.Loopback;

public sealed class LoopbackOnlineService : IDisposable
{
    private static readonly JsonSerializerOptions json = new(JsonSerializerDefaults.Web) { Converters = { new JsonStringEnumConverter() } };
    private readonly HttpListener listener = new();
    private readonly ConcurrentDictionary<string, LoopbackOnlineUser> users = new(StringComparer.OrdinalIgnoreCase);
    private readonly ConcurrentDictionary<string, string> sessions = new();
    private readonly List<StoredBackup> backups = new();

    private LoopbackOnlineService(int port, string[] sources)
    {
        this.Sources = new HashSet<string>(sources, StringComparer.OrdinalIgnoreCase);
        this.Url = $"http://127.0.0.1:{port}";
        this.listener.Prefixes.Add(this.Url + "/");
        this.listener.Start();
        _ = this.ServeAsync();
    }

    /// <summary>The data source kinds the service serves; a login naming another source is a bad source reference.</summary>
    public HashSet<string> Sources { get; }

    public string Url { get; }

    /// <summary>The number of signed-in sessions.</summary>
    public int SessionCount => this.sessions.Count;

    public static LoopbackOnlineService Start(params string[] sources)
    {
        TcpListener probe = new(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return new LoopbackOnlineService(port, sources);
    }

    public LoopbackOnlineUser AddUser(string userName, string password, OnlineUserState state = OnlineUserState.Active, string applicationPassword = null)
    {
        var user = new LoopbackOnlineUser { UserName = userName, Password = password, State = state, ApplicationPassword = applicationPassword };
        this.users[userName] = user;
        return user;
    }

    /// <summary>Ends every session, as when the issued tokens expire.</summary>
    public void ExpireSessions()
    {
        this.sessions.Clear();
    }

    public void Dispose()
    {
        this.listener.Close();
    }

    private async Task ServeAsync()
    {
        while (this.listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = await this.listener.GetContextAsync();
            }
            catch (Exception ex) when (ex is HttpListenerException or ObjectDisposedException)
            {
                return;
            }

            try
            {
                (int status, object body) = this.Answer(context.Request);
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json";
                await JsonSerializer.SerializeAsync(context.Response.OutputStream, body, json);
            }
            catch (Exception ex) when (ex is JsonException or HttpListenerException)
            {
                context.Response.StatusCode = 400;
            }

            context.Response.Close();
        }
    }

    private (int, object) Answer(HttpListenerRequest request)
    {
        string path = request.Url.AbsolutePath.TrimEnd('/');
        JsonObject body = request.HasEntityBody ? JsonNode.Parse(request.InputStream)?.AsObject() : null;

        if (request.HttpMethod == "POST" && path == "/api/login")
        {
            return (200, this.Login(body));
        }

        string token = request.Headers["Authorization"]?.Replace("Bearer ", string.Empty);
        if (token == null || !this.sessions.TryGetValue(token, out string userName))
        {
            return (401, new { Message = "Not signed in." });
        }

        LoopbackOnlineUser user = this.users[userName];
        lock (this.backups)
        {
            switch (request.HttpMethod, path)
            {
                case ("POST", "/api/logoff"):
                    this.sessions.TryRemove(token, out _);
                    return (200, new { });
                case ("GET", "/api/drive/datasources"):
                    return (200, user.DriveDataSources.Select(name => new { Name = name }).ToArray());
                case ("POST", "/api/backups"):
                    return this.SaveBackup(userName, body);
                case ("GET", "/api/backups"):
                    string dataSourceName = request.QueryString["dataSourceName"];
                    return (200, this.backups.Where(b => b.Owner == userName && b.DataSourceName == dataSourceName)
                        .Select(b => new { b.ID, b.DataSourceName, b.Date, b.EntryCount, b.ItemCount, b.ManualBackup }).ToArray());
                case ("GET", _) when path.StartsWith("/api/backups/") && int.TryParse(path["/api/backups/".Length..], out int id):
                    StoredBackup backup = this.backups.FirstOrDefault(b => b.Owner == userName && b.ID == id && b.DataSourceName == request.QueryString["dataSourceName"]);
                    return backup == null ? (404, new { Message = "No such backup." }) : (200, new { backup.Data });
                default:
                    return (404, new { Message = "Not found." });
            }
        }
    }

    private object Login(JsonObject body)
    {
        string source = (string)body?["source"];
        if (source != null && !this.Sources.Contains(source))
        {
            return new { Result = "BadSourceRef" };
        }

        if (!this.users.TryGetValue((string)body?["userName"] ?? string.Empty, out LoopbackOnlineUser user))
        {
            return new { Result = "UserNotFound" };
        }

        if (user.Password != (string)body["password"] || (user.ApplicationPassword != null && user.ApplicationPassword != (string)body["applicationPassword"]))
        {
            return new { Result = "InvalidCredentials" };
        }

        if (user.State != OnlineUserState.Active)
        {
            return new { Result = user.State == OnlineUserState.LockedOut ? "UserIsLockedOut" : "UserNotApproved" };
        }

        string token = Guid.NewGuid().ToString("N");
        this.sessions[token] = user.UserName;
        return new { Result = "Valid", Token = token };
    }

    private (int, object) SaveBackup(string userName, JsonObject body)
    {
        string dataSourceName = (string)body?["dataSourceName"];
        string data = (string)body?["data"];
        if (string.IsNullOrEmpty(dataSourceName) || string.IsNullOrEmpty(data))
        {
            return (400, new { Success = false, Message = "A backup needs a data source name and data." });
        }

        var backup = new StoredBackup(this.backups.Count + 1, userName, dataSourceName, data, DateTime.UtcNow,
            (int)body["entryCount"], (int)body["itemCount"], (bool)body["manualBackup"]);
        this.backups.Add(backup);
        return (200, new { Success = true, HistoryID = backup.ID });
    }

    private sealed record StoredBackup(int ID, string Owner, string DataSourceName, string Data, DateTime Date, int EntryCount, int ItemCount, bool ManualBackup);
}
