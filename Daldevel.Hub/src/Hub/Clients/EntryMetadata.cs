namespace Daldevel.Hub.Clients;

/// <summary>
/// The plain part of a stored entry.
/// </summary>
public class EntryMetadata
{
	public string Name { get; set; } = null!;

	public EntryType Type { get; set; }
}
