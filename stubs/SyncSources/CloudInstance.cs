// Stand-in for a cloud account (its compute instances), which can't be had here: one record of its JSON file.
namespace SyncSources;

public class CloudInstance
{
    public string Name { get; set; }

    public string Address { get; set; }

    /// <summary>
    /// "windows" for a Windows instance; anything else is taken for a Unix-like one.
    /// </summary>
    public string Platform { get; set; }
}
