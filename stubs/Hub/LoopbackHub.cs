// Stand-in for the password hub and its identity server, which can't be had: a small HTTP server on 127.0.0.1
// serving the hub's version, pre-login and login to bearer tokens it issued, OpenID discovery, its key set and refresh tokens.
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using Daldevel.Cryptography;
using Daldevel.Server.ApiWrapper.Models.Gateway;
using static Daldevel.Cryptography.Utils;

namespace Daldevel.Hub.Loopback;

public sealed class LoopbackHub : IDisposable
{
    private static readonly TimeSpan AccessTokenLifetime = TimeSpan.FromHours(1);
    private readonly HttpListener listener = new();
    private readonly RSA signingKey = RSA.Create(2048);
    private readonly string keyId = Guid.NewGuid().ToString("N");
    private readonly ConcurrentDictionary<string, (KeyPair Keys, bool IsEnabled)> users = new();
    private readonly ConcurrentDictionary<string, string> refreshTokens = new();
    private readonly ConcurrentQueue<LoopbackHubRequest> requests = new();
    private readonly byte[] hubKey = RandomNumberGenerator.GetBytes(32);

    private LoopbackHub(int port)
    {
        this.Url = $"http://127.0.0.1:{port}";
        this.listener.Prefixes.Add(this.Url + "/");
        this.listener.Start();
        _ = this.ServeAsync();
    }

    /// <summary>While true, login answers 503 Service Unavailable.</summary>
    public bool InMaintenance { get; set; }

    public IReadOnlyCollection<LoopbackHubRequest> Requests => this.requests;

    public string Url { get; }

    public string Version { get; set; } = "2025.3.0";

    public static LoopbackHub Start()
    {
        TcpListener probe = new(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return new LoopbackHub(port);
    }

    /// <summary>A gateway's data as the hub stores it: encrypted with the hub key.</summary>
    public string AddGateway(DaldevelGateway gateway)
    {
        return Managed.EncryptWithKeyAsBase64String(JsonSerializer.Serialize(gateway), this.hubKey);
    }

    /// <summary>
    /// Registers a user with a key pair of its own and signs the user on from a device: the tokens (the first access
    /// token lives accessTokenLifetime, an hour by default, as refreshed ones do), and the user's private key encrypted
    /// to the device's public key (base64url).
    /// </summary>
    public LoopbackHubUser AddUser(string email, byte[] devicePublicKey, bool isEnabled = true, TimeSpan? accessTokenLifetime = null)
    {
        KeyPair keys = KeyPair.Generate();
        this.users[email] = (keys, isEnabled);
        string encryptedPrivateKey = EncodeToBase64Url(Managed.EncryptAsymmetric(keys.PrivateKey, devicePublicKey));
        return new LoopbackHubUser(email, this.IssueAccessToken(email, accessTokenLifetime ?? AccessTokenLifetime), this.IssueRefreshToken(email), encryptedPrivateKey);
    }

    public void Dispose()
    {
        this.listener.Close();
        this.signingKey.Dispose();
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
            catch (Exception e) when (e is HttpListenerException or ObjectDisposedException)
            {
                return;
            }

            _ = Task.Run(() => this.Answer(context));
        }
    }

    /// <summary>
    /// The discovery document holds only the issuer, key set, token endpoint and grant types, where
    /// OpenID Connect Discovery also requires fields such as authorization_endpoint,
    /// response_types_supported and subject_types_supported; any path not matched below answers
    /// 404.
    /// </summary>
    private void Answer(HttpListenerContext context)
    {
        HttpListenerRequest request = context.Request;
        string path = request.Url!.AbsolutePath;
        (int status, object body) = (request.HttpMethod, path) switch
        {
            ("GET", "/.well-known/openid-configuration") => (200, new
            {
                issuer = this.Url,
                jwks_uri = this.Url + "/.well-known/openid-configuration/jwks",
                token_endpoint = this.Url + "/connect/token",
                grant_types_supported = new[] { "authorization_code", "refresh_token" }
            }),
            ("GET", "/.well-known/openid-configuration/jwks") => (200, this.KeySet()),
            ("POST", "/connect/token") => this.Refresh(ReadForm(request)),
            ("GET", "/api/version") => (200, this.Version),
            ("POST", "/api/prelogin") => this.Authorized(request, this.PreLogin),
            ("POST", "/api/login") => this.Authorized(request, _ => this.InMaintenance ? (503, new { error = "maintenance" }) : (200, new { })),
            _ => (404, new { error = "not found" })
        };

        this.requests.Enqueue(new LoopbackHubRequest(path, request.Headers["Authorization"],
            request.Headers["hub-platform"], request.Headers["hub-platform-version"], status));
        byte[] bytes = JsonSerializer.SerializeToUtf8Bytes(body);
        context.Response.StatusCode = status;
        context.Response.ContentType = "application/json";
        context.Response.OutputStream.Write(bytes);
        context.Response.Close();
    }

    private (int, object) Authorized(HttpListenerRequest request, Func<string, (int, object)> answer)
    {
        string authorization = request.Headers["Authorization"] ?? string.Empty;
        string email = authorization.StartsWith("Bearer ", StringComparison.Ordinal) ? this.ValidateAccessToken(authorization[7..]) : null;
        return email == null ? (401, new { error = "invalid_token" }) : answer(email);
    }

    private (int, object) PreLogin(string email)
    {
        var user = this.users[email];
        string encryptedHubKey = Convert.ToBase64String(Managed.EncryptAsymmetric(this.hubKey, user.Keys.PublicKey));
        return (200, new { authenticatedUser = new { email, isEnabled = user.IsEnabled }, encryptedHubKey });
    }

    /// <summary>
    /// Any non-empty client_id passes and no client secret is checked, where an OAuth 2.0 token
    /// endpoint checks the client against those registered with it.
    /// </summary>
    private (int, object) Refresh(Dictionary<string, string> form)
    {
        if (form.GetValueOrDefault("grant_type") != "refresh_token" || string.IsNullOrEmpty(form.GetValueOrDefault("client_id")))
        {
            return (400, new { error = "unsupported_grant_type" });
        }

        if (!this.refreshTokens.TryRemove(form.GetValueOrDefault("refresh_token") ?? string.Empty, out string email))
        {
            return (400, new { error = "invalid_grant" });
        }

        return (200, new
        {
            access_token = this.IssueAccessToken(email, AccessTokenLifetime),
            refresh_token = this.IssueRefreshToken(email),
            token_type = "Bearer",
            expires_in = (int)AccessTokenLifetime.TotalSeconds
        });
    }

    private object KeySet()
    {
        RSAParameters parameters = this.signingKey.ExportParameters(false);
        return new { keys = new[] { new { kty = "RSA", use = "sig", alg = "RS256", kid = this.keyId, n = EncodeToBase64Url(parameters.Modulus), e = EncodeToBase64Url(parameters.Exponent) } } };
    }

    private string IssueAccessToken(string email, TimeSpan lifetime)
    {
        string header = EncodeToBase64Url(JsonSerializer.SerializeToUtf8Bytes(new { alg = "RS256", typ = "JWT", kid = this.keyId }));
        string payload = EncodeToBase64Url(JsonSerializer.SerializeToUtf8Bytes(new
        {
            iss = this.Url,
            sub = email,
            exp = DateTimeOffset.UtcNow.Add(lifetime).ToUnixTimeSeconds(),
            jti = Guid.NewGuid()
        }));
        byte[] signature = this.signingKey.SignData(Encoding.ASCII.GetBytes(header + "." + payload), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        return header + "." + payload + "." + EncodeToBase64Url(signature);
    }

    private string IssueRefreshToken(string email)
    {
        string token = EncodeToBase64Url(RandomNumberGenerator.GetBytes(32));
        this.refreshTokens[token] = email;
        return token;
    }

    /// <summary>Returns the token's user, or null for a token that is malformed, not signed here, expired or of an unknown user.</summary>
    private string ValidateAccessToken(string token)
    {
        string[] parts = token.Split('.');
        try
        {
            if (parts.Length != 3 || !this.signingKey.VerifyData(Encoding.ASCII.GetBytes(parts[0] + "." + parts[1]),
                    DecodeFromBase64Url(parts[2]), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1))
            {
                return null;
            }

            JsonNode claims = JsonNode.Parse(DecodeFromBase64Url(parts[1]));
            string email = (string)claims!["sub"];
            bool expired = DateTimeOffset.FromUnixTimeSeconds((long)claims["exp"]!) <= DateTimeOffset.UtcNow;
            return expired || !this.users.ContainsKey(email) ? null : email;
        }
        catch (FormatException)
        {
            return null;
        }
    }

    private static Dictionary<string, string> ReadForm(HttpListenerRequest request)
    {
        using StreamReader reader = new(request.InputStream, Encoding.UTF8);
        return reader.ReadToEnd().Split('&', StringSplitOptions.RemoveEmptyEntries)
            .Select(pair => pair.Split('=', 2))
            .ToDictionary(pair => Uri.UnescapeDataString(pair[0].Replace('+', ' ')), pair => pair.Length > 1 ? Uri.UnescapeDataString(pair[1].Replace('+', ' ')) : string.Empty);
    }
}
