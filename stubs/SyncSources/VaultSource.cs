// Stand-in for a password vault (its login items), which can't be had here: reads them from a local JSON file.
using System.Text.Json;

namespace SyncSources;

public static class VaultSource
{
    /// <summary>
    /// The login items of the vault the file stands for: [{"Name": ..., "UserName": ..., "Password": ...}].
    /// </summary>
    public static VaultItem[] ReadItems(string fileName)
    {
        return JsonSerializer.Deserialize<VaultItem[]>(File.ReadAllText(fileName)) ?? Array.Empty<VaultItem>();
    }
}
