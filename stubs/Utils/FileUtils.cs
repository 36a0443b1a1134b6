// Stand-in for Daldevel.Utils' FileUtils: deleting a folder's content with the exclusions the program gives.
namespace Daldevel.Utils;

public static partial class FileUtils
{
    /// <summary>
    /// Deletes the files of the folder (with its subfolders when recursive), except the listed
    /// files, extensions and folders, then the emptied subfolders, and the folder itself unless
    /// keepRoot. A file that can't be deleted is skipped when ignoreErrors, else the error is
    /// thrown. Returns false when the folder doesn't exist.
    /// </summary>
    public static bool DeleteDirectory(string path, bool recursive, bool keepRoot, bool ignoreErrors, bool deleteReadOnly, string[] excludedFiles, string[] excludedExtensions, string[] excludedDirectories)
    {
        if (string.IsNullOrEmpty(path) || !Directory.Exists(path))
        {
            return false;
        }

        if (excludedDirectories.Any(excluded => string.Equals(Path.GetFullPath(excluded), Path.GetFullPath(path), StringComparison.Ordinal)))
        {
            return true;
        }

        foreach (string file in Directory.GetFiles(path))
        {
            if (excludedFiles.Contains(Path.GetFileName(file)) || excludedExtensions.Contains(Path.GetExtension(file)))
            {
                continue;
            }

            Attempt(ignoreErrors, () =>
            {
                if (new FileInfo(file).IsReadOnly && !deleteReadOnly)
                {
                    return;
                }

                File.SetAttributes(file, FileAttributes.Normal);
                File.Delete(file);
            });
        }

        if (recursive)
        {
            foreach (string directory in Directory.GetDirectories(path))
            {
                DeleteDirectory(directory, true, false, ignoreErrors, deleteReadOnly, excludedFiles, excludedExtensions, excludedDirectories);
            }
        }

        if (!keepRoot && !Directory.EnumerateFileSystemEntries(path).Any())
        {
            Attempt(ignoreErrors, () => Directory.Delete(path));
        }

        return true;
    }

    private static void Attempt(bool ignoreErrors, Action action)
    {
        try
        {
            action();
        }
        catch (Exception ex) when (ignoreErrors && (ex is IOException || ex is UnauthorizedAccessException))
        {
        }
    }
}
