using Daldevel.Cryptography;
using Daldevel.Hub.Core.Authentication;
using Daldevel.Hub.Loopback;

namespace Daldevel.Tests.Hub;

/// <summary>Signs a user on to the loopback hub from a fresh device key pair and stores the sign-on as the program does.</summary>
internal static class HubSignOn
{
    public static LucidAuthenticationInformation SignOn(LoopbackHub hub, string email, bool isEnabled = true, TimeSpan? accessTokenLifetime = null)
    {
        KeyPair device = KeyPair.Generate();
        LoopbackHubUser user = hub.AddUser(email, device.PublicKey, isEnabled, accessTokenLifetime);
        LucidAuthenticationInformation information = new()
        {
            CurrentUserEmail = email,
            Authority = hub.Url,
            ClientID = "hub-client",
            AccessToken = user.AccessToken,
            RefreshToken = user.RefreshToken,
            EncryptedUserPrivateKey = user.EncryptedUserPrivateKey,
            KeyPair = device
        };
        LucidAuthenticationManager.LucidAuthenticationInformations = [information];
        return information;
    }
}
