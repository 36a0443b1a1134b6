// Stand-in for a directory (its computer objects), which can't be had here: reads them from a local JSON file.
using System.Text.Json;

namespace SyncSources;

public static class DirectorySource
{
    /// <summary>
    /// The computers of the directory the file stands for: [{"Name": ..., "Address": ...}].
    /// </summary>
    public static DirectoryComputer[] ReadComputers(string fileName)
    {
        return JsonSerializer.Deserialize<DirectoryComputer[]>(File.ReadAllText(fileName)) ?? Array.Empty<DirectoryComputer>();
    }
}
