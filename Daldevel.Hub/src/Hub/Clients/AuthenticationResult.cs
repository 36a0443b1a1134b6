namespace Daldevel.Hub.Clients;

/// <summary>
/// The hub's answer to pre-login: the signed-in user and the hub key encrypted to the user's public key (base64).
/// </summary>
public class AuthenticationResult
{
	public User? AuthenticatedUser { get; set; }

	public string? EncryptedHubKey { get; set; }
}
