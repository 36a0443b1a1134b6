// Stand-in for the hub's identity server, which can't be had: what a user's sign-on on a device hands back.
namespace Daldevel.Hub.Loopback;

public record LoopbackHubUser(string Email, string AccessToken, string RefreshToken, string EncryptedUserPrivateKey);
