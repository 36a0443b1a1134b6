namespace Daldevel.Hub.Clients;

/// <summary>
/// A gateway as the hub stores it: plain metadata, and its data encrypted with the hub key (base64).
/// </summary>
public class Gateway
{
	public Audit Audit { get; set; } = null!;

	public string Data { get; set; } = null!;

	public Guid Id { get; set; }

	public GatewayMetadata Metadata { get; set; } = null!;
}
