namespace Daldevel.Hub.Clients;

/// <summary>
/// A vault entry as the hub stores it, with its plain metadata.
/// </summary>
public class Entry
{
	public EntryMetadata Metadata { get; set; } = null!;
}
