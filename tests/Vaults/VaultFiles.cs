using Newtonsoft.Json;

namespace Daldevel.Tests.Vaults;

/// <summary>
/// Writes the vault files the password-manager stand-in reads, under the config folder.
/// </summary>
internal static class VaultFiles
{
    public static void Write(ConfigFolder config, string service, string name, object content)
    {
        string folder = Path.Combine(config.Path, "PasswordManagerAccess", service);
        Directory.CreateDirectory(folder);
        File.WriteAllText(Path.Combine(folder, name + ".json"), JsonConvert.SerializeObject(content));
    }
}
