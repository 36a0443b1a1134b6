using System.Diagnostics;
using Xunit;

namespace Daldevel.Tests.Keys;

/// <summary>OpenSSH keys made with ssh-keygen in a temporary folder, deleted on dispose.</summary>
public sealed class SshKeys : IDisposable
{
    public SshKeys()
    {
        Folder = Directory.CreateTempSubdirectory("daldevel-keys-").FullName;
    }

    public string Folder { get; }

    /// <summary>Makes a key, ed25519 unless ssh-keygen's options say otherwise, with a passphrase when one is given, and returns its file.</summary>
    public string Make(string name, string passphrase = "", params string[] options)
    {
        string file = Path.Combine(Folder, name);
        ProcessStartInfo start = new ProcessStartInfo("ssh-keygen") { RedirectStandardOutput = true, RedirectStandardError = true };
        foreach (string argument in new[] { "-q", "-t", "ed25519", "-C", name, "-N", passphrase, "-f", file }.Concat(options))
            start.ArgumentList.Add(argument);

        using Process process = Process.Start(start);
        process.WaitForExit();
        Assert.Equal(0, process.ExitCode);
        return file;
    }

    /// <summary>The key type and data of the public key ssh-keygen wrote beside the private key.</summary>
    public static string PublicKey(string file) => string.Join(' ', File.ReadAllText(file + ".pub").Split(' ').Take(2));

    public void Dispose() => Directory.Delete(Folder, true);
}
