namespace Daldevel.Hub.Clients;

/// <summary>
/// The plain part of a stored gateway; a new gateway's private key is kept here encrypted with the hub key.
/// </summary>
public class GatewayMetadata
{
	public string? EncryptedPrivateKey { get; set; }

	public string Name { get; set; } = null!;

	public string? PublicKeyId { get; set; }
}
