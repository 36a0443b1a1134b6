// Stand-in for a directory (its computer objects), which can't be had here: one record of its JSON file.
namespace SyncSources;

public class DirectoryComputer
{
    public string Name { get; set; }

    public string Address { get; set; }
}
