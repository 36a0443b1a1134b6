/*
 * Checks what clients from HubAuthenticationManager.InitHubClient do through HubClientDelegate. It
 * covers how an expired access token is refreshed, stored and the request sent again. It also
 * covers what happens when refresh fails or no sign-in exists. LoopbackHub records each request,
 * so tests count calls and read the Authorization and platform headers. Dispose clears the static
 * sign-in list, so each test starts with no sign-ins.
 */
using System.Net;
using Daldevel.Hub.Clients;
using Daldevel.Hub.Core.Authentication;
using Daldevel.Hub.Core.Delegate;
using Daldevel.Hub.Loopback;
using Xunit;

namespace Daldevel.Tests.Hub;

public class HubClientDelegateTests : IDisposable
{
    private readonly LoopbackHub hub = LoopbackHub.Start();

    public void Dispose()
    {
        this.hub.Dispose();
        LucidAuthenticationManager.LucidAuthenticationInformations = [];
    }

    [Fact]
    public async Task ExpiredAccessToken_IsRefreshedStoredAndTheRequestSentOnceMore()
    {
        // A negative lifetime gives a token that has already expired, so the first login is
        // refused with 401.
        LucidAuthenticationInformation information = HubSignOn.SignOn(this.hub, "ana@example.test", accessTokenLifetime: TimeSpan.FromSeconds(-1));
        string expiredToken = information.AccessToken;
        string firstRefreshToken = information.RefreshToken;
        HubClient client = HubAuthenticationManager.InitHubClient(this.hub.Url, "ana@example.test", "2025.1");

        HubResponse response = await client.LoginAsync();

        Assert.Equal(200, response.StatusCode);
        Assert.NotEqual(expiredToken, information.AccessToken);
        Assert.NotEqual(firstRefreshToken, information.RefreshToken);
        // The endpoint used for the refresh is stored on the sign-in information under the hub
        // URL.
        Assert.Equal(this.hub.Url + "/connect/token", information.TokenEndpoint);
        LoopbackHubRequest[] logins = this.hub.Requests.Where(r => r.Path == "/api/login").ToArray();
        // There are two logins: the one refused with the old token, and the retry with the new
        // one. The token endpoint is called only once.
        Assert.Equal(2, logins.Length);
        Assert.Equal((401, "Bearer " + expiredToken), (logins[0].StatusCode, logins[0].Authorization));
        Assert.Equal((200, "Bearer " + information.AccessToken), (logins[1].StatusCode, logins[1].Authorization));
        // Each login carries the client version and the current OS platform as a number.
        Assert.All(logins, r => Assert.Equal(("2025.1", ((int)Environment.OSVersion.Platform).ToString()), (r.PlatformVersion, r.Platform)));
        Assert.Single(this.hub.Requests, r => r.Path == "/connect/token");
    }

    [Fact]
    public async Task UnknownUser_GetsALocal401()
    {
        HubClient client = HubAuthenticationManager.InitHubClient(this.hub.Url, "nobody@example.test", "2025.1");

        HubResponse response = await client.LoginAsync();

        // With no sign-in for the email, the 401 is made locally and no request reaches the hub.
        Assert.Equal(401, response.StatusCode);
        Assert.Empty(this.hub.Requests);
    }

    [Fact]
    public async Task RefreshFailures_AreReportedAndKeepTheTokens()
    {
        List<Exception> reported = [];
        LucidAuthenticationInformation information = HubSignOn.SignOn(this.hub, "ana@example.test", accessTokenLifetime: TimeSpan.FromSeconds(-1));
        var tokens = (information.AccessToken, information.RefreshToken);
        // Nothing listens on loopback port 1, so the refresh cannot connect. The error goes to the
        // callback given to InitHubClient, and the tokens stay as they were.
        information.Authority = "http://127.0.0.1:1";
        HubClient client = HubAuthenticationManager.InitHubClient(this.hub.Url, "ana@example.test", "2025.1", (_, e) => reported.Add(e));

        HubResponse offline = await client.LoginAsync();

        Assert.Equal(401, offline.StatusCode);
        Assert.Equal("Unable to connect to Daldevel account.", Assert.Single(reported).Message);
        Assert.Equal(tokens, (information.AccessToken, information.RefreshToken));

        // A null authority is reported too, which makes a second error.
        information.Authority = null!;
        await client.LoginAsync();
        Assert.Equal(2, reported.Count);
    }

    [Fact]
    public async Task RefusedRefresh_KeepsTheTokensAndReturnsThe401()
    {
        LucidAuthenticationInformation information = HubSignOn.SignOn(this.hub, "ana@example.test", accessTokenLifetime: TimeSpan.FromSeconds(-1));
        information.RefreshToken = "revoked";
        // The handler is built directly to call the refresh without an authentication context; a
        // refused refresh gives two empty strings rather than throwing.
        HubClientDelegate handler = new("ana@example.test", "2025.1");

        (string refreshToken, string accessToken) = await handler.RefreshTokenWithoutAuthenticationContext("revoked");
        HubResponse response = await HubAuthenticationManager.InitHubClient(this.hub.Url, "ana@example.test", "2025.1").LoginAsync();

        Assert.Equal((string.Empty, string.Empty), (refreshToken, accessToken));
        Assert.Equal(401, response.StatusCode);
        Assert.Equal("revoked", information.RefreshToken);
        // The single login carries the stored token: with the refresh refused, no retry is sent.
        Assert.Equal("Bearer " + information.AccessToken, Assert.Single(this.hub.Requests, r => r.Path == "/api/login").Authorization);
    }

    [Fact]
    public void GetLoginParameters_GiveStagingOnlyOnTheMakersMachinesForAStagingHost()
    {
        var production = ("https://login.vendor.example", "<production-client-id>", "https://login.vendor.example/op/success");
        var staging = ("https://login.staging.example", "<staging-client-id>", "https://login.staging.example/op/success");
        // Staging parameters are expected only when the machine name contains DALDEVEL, compared
        // ignoring case; on other machines a staging request gets production.
        bool makersMachine = Environment.MachineName.Contains("DALDEVEL", StringComparison.OrdinalIgnoreCase);

        // Without isStaging this host gets the production parameters.
        Assert.Equal(production, LucidAuthenticationManager.GetLoginParameters("https://hub.example.com"));
        Assert.Equal(makersMachine ? staging : production, LucidAuthenticationManager.GetLoginParameters("https://hub.example.com", isStaging: true));
    }
}
