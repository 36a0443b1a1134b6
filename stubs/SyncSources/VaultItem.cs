// Stand-in for a password vault (its login items), which can't be had here: one record of its JSON file.
namespace SyncSources;

public class VaultItem
{
    public string Name { get; set; }

    public string UserName { get; set; }

    public string Password { get; set; }
}
