// Stand-in for a cloud account (its compute instances), which can't be had here: reads them from a local JSON file.
using System.Text.Json;

namespace SyncSources;

public static class CloudSource
{
    /// <summary>
    /// The instances of the account the file stands for: [{"Name": ..., "Address": ..., "Platform": ...}].
    /// </summary>
    public static CloudInstance[] ReadInstances(string fileName)
    {
        return JsonSerializer.Deserialize<CloudInstance[]>(File.ReadAllText(fileName)) ?? Array.Empty<CloudInstance>();
    }
}
