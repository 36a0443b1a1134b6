namespace Daldevel.Tests;

/// <summary>
/// Points XDG_CONFIG_HOME (the user's config folder, Environment.SpecialFolder.ApplicationData)
/// at a fresh temporary folder; dispose restores the previous value and deletes the folder.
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
    }

    /// <summary>The temporary config folder.</summary>
    public string Path { get; }

    public void Dispose()
    {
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
