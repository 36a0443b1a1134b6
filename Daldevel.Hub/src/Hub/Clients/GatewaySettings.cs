namespace Daldevel.Hub.Clients;

/// <summary>
/// A gateway's key settings as the hub stores them: the public key, and the private key encrypted with the hub key.
/// </summary>
public class GatewaySettings
{
	public Audit Audit { get; set; } = null!;

	public string? EncryptedPrivateKey { get; set; }

	public string PublicKey { get; set; } = null!;
}
