/*
 * Checks HubAuthenticationManager.ConnectToHub against a LoopbackHub started for each test. It
 * covers a sign-in that returns the hub key and the message each failure gives. Sign-in state
 * lives in the static LucidAuthenticationManager.LucidAuthenticationInformations list, filled
 * directly or through HubSignOn.SignOn. Dispose clears that list along with the hub, so no test
 * sees another's sign-ins.
 */
using Daldevel.Cryptography;
using Daldevel.Hub.Core;
using Daldevel.Hub.Core.Authentication;
using Daldevel.Hub.Core.Entities;
using Daldevel.Hub.Loopback;
using Daldevel.Server.ApiWrapper.Models.Gateway;
using Xunit;

namespace Daldevel.Tests.Hub;

public class HubAuthenticationTests : IDisposable
{
    private readonly LoopbackHub hub = LoopbackHub.Start();

    public void Dispose()
    {
        this.hub.Dispose();
        LucidAuthenticationManager.LucidAuthenticationInformations = [];
    }

    [Fact]
    public async Task ReadmeExample_SignsInAndGetsTheHubKeyThatOpensAGatewayTheHubHolds()
    {
        LoopbackHub hub = this.hub;
        DaldevelGateway stored = new() { ID = Guid.NewGuid(), Name = "Branch office", Host = "https://gateway.example.test:7171" };
        // AddGateway returns the gateway's stored data, which is later decrypted with the hub key
        // that sign-in returns.
        string data = hub.AddGateway(stored);

        KeyPair device = KeyPair.Generate();
        LoopbackHubUser user = hub.AddUser("ana@example.test", device.PublicKey);
        // This pairs the user with the device key pair whose public key the hub holds;
        // ConnectToHub finds the sign-in by email.
        LucidAuthenticationManager.LucidAuthenticationInformations.Add(new LucidAuthenticationInformation
        {
            CurrentUserEmail = user.Email, Authority = hub.Url, ClientID = "hub-client", KeyPair = device,
            AccessToken = user.AccessToken, RefreshToken = user.RefreshToken, EncryptedUserPrivateKey = user.EncryptedUserPrivateKey
        });

        var response = await HubAuthenticationManager.ConnectToHub(hub.Url, user.Email, "2025.1");

        // A successful decrypt of the hub's data shows the returned key is the one the hub used.
        var gateway = HubGatewayUtils.DecryptGateway(
            new Daldevel.Hub.Clients.Gateway { Id = stored.ID, Data = data, Metadata = new() { Name = stored.Name } }, response.HubKey);
        Assert.True(response.isSuccess, response.ErrorMessage);
        Assert.Equal(string.Empty, response.ErrorMessage);
        Assert.NotNull(response.HubClient);
        Assert.Equal(("Branch office", "https://gateway.example.test:7171"), (gateway.Gateway.Name, gateway.Gateway.Host));
    }

    [Fact]
    public async Task ConnectToHub_Failures_GiveTheirMessages()
    {
        HubAuthenticationResponse noSignOn = await HubAuthenticationManager.ConnectToHub(this.hub.Url, "nobody@example.test", "2025.1");
        // A user with no sign-in entry gets this message.
        Assert.Equal("Could not find lucid authentication", noSignOn.ErrorMessage);

        HubSignOn.SignOn(this.hub, "old@example.test");
        // An outdated hub version gives the resource message. The version is then set back so the
        // later cases pass the version check.
        this.hub.Version = "2019.2.0";
        HubAuthenticationResponse outdated = await HubAuthenticationManager.ConnectToHub(this.hub.Url, "old@example.test", "2025.1");
        Assert.Equal(Daldevel.RemoteDesktopManager.Properties.MsgResources.YourDaldevelPasswordHubVersionIsOutdatedPleaseUseMigratorToUpgrade, outdated.ErrorMessage);
        this.hub.Version = "2025.3.0";

        HubSignOn.SignOn(this.hub, "disabled@example.test", isEnabled: false);
        HubAuthenticationResponse disabled = await HubAuthenticationManager.ConnectToHub(this.hub.Url, "disabled@example.test", "2025.1");
        Assert.Equal("Access denied", disabled.ErrorMessage);
        // A disabled account gets access denied and no hub key.
        Assert.Null(disabled.HubKey);

        LucidAuthenticationInformation otherDevice = HubSignOn.SignOn(this.hub, "moved@example.test");
        // Replacing the key pair after sign-on leaves the hub with a public key that no longer
        // matches the device.
        otherDevice.KeyPair = KeyPair.Generate();
        HubAuthenticationResponse wrongKey = await HubAuthenticationManager.ConnectToHub(this.hub.Url, "moved@example.test", "2025.1");
        Assert.Equal("Please contact your administrator to request an invitation.", wrongKey.ErrorMessage);

        HubSignOn.SignOn(this.hub, "late@example.test");
        this.hub.InMaintenance = true;
        HubAuthenticationResponse loginRefused = await HubAuthenticationManager.ConnectToHub(this.hub.Url, "late@example.test", "2025.1");
        Assert.False(loginRefused.isSuccess);
        Assert.Equal("Unknown error", loginRefused.ErrorMessage);
        // In maintenance the hub key is still obtained, but the login is refused with a bare
        // Unknown error.
        Assert.NotNull(loginRefused.HubKey);
    }

    [Fact]
    public async Task ConnectToHub_PreLoginRefused_GivesUnknownErrorWithTheReason()
    {
        // An access token that has already expired, paired with a revoked refresh token, makes the
        // refresh fail. The message then starts with Unknown error and carries the 401.
        LucidAuthenticationInformation information = HubSignOn.SignOn(this.hub, "ana@example.test", accessTokenLifetime: TimeSpan.FromMinutes(-1));
        information.RefreshToken = "revoked";

        HubAuthenticationResponse response = await HubAuthenticationManager.ConnectToHub(this.hub.Url, "ana@example.test", "2025.1");

        Assert.False(response.isSuccess);
        Assert.StartsWith("Unknown error: ", response.ErrorMessage);
        Assert.Contains("401", response.ErrorMessage);
    }
}
