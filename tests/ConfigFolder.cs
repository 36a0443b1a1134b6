using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.Tests;

/// <summary>
/// Points XDG_CONFIG_HOME (the user's config folder, Environment.SpecialFolder.ApplicationData)
/// at a fresh temporary folder; dispose restores the previous value and deletes the folder.
/// The options start from their defaults, not loaded, with no master key or application password
/// held, as in a new process. (A restart within a test: OptionManager.LoadOptions() again reads
/// every group anew; the master key and the application password stay held until set to null.)
/// </summary>
public sealed class ConfigFolder : IDisposable
{
    private const string Variable = "XDG_CONFIG_HOME";
    private readonly string previous;

    public ConfigFolder()
    {
        previous = Environment.GetEnvironmentVariable(Variable);
        Path = Directory.CreateTempSubdirectory("daldevel-config-").FullName;
        Environment.SetEnvironmentVariable(Variable, Path);
        OptionManager.LoadOptions();
        OptionManager.OptionsLoaded = false;
        UnsafeAdvancedEncryptionManager.Masterkey = null;
        OptionManager.Options.ApplicationPassword = null;
    }

    /// <summary>The temporary config folder.</summary>
    public string Path { get; }

    public void Dispose()
    {
        UnsafeAdvancedEncryptionManager.Masterkey = null;
        OptionManager.Options.ApplicationPassword = null;
        Environment.SetEnvironmentVariable(Variable, previous);
        try
        {
            Directory.Delete(Path, true);
        }
        catch (IOException)
        {
        }
    }
}
