namespace Daldevel.Hub.Clients;

/// <summary>
/// A vault entry as the hub stores it: plain metadata, and its data encrypted with the hub key (base64).
/// </summary>
public class Entry
{
	public string? Data { get; set; }

	public Guid Id { get; set; }

	public EntryMetadata Metadata { get; set; } = null!;
}
