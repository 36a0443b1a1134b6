/*
 * Drives KeyAgentManager against the agent listening on DAgent.SocketPath. It checks which keys
 * StartAgent loads, how keys from files, text and entries are added, refused and removed, and what
 * the options keep as key files to reload. xUnit builds a new instance for each test, so every
 * test gets its own ConfigFolder and key files from SshKeys. Dispose stops the agent before
 * freeing those, so each test starts its own agent. Two facts reach the agent through the system's
 * ssh-add and ssh-keygen by setting SSH_AUTH_SOCK, so both tools must be on the path.
 */
using System.Diagnostics;
using Daldevel.Protocols;
using Daldevel.RemoteDesktopManager;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Data;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.Tests.Application;
using Xunit;

namespace Daldevel.Tests.Keys;

public sealed class KeyAgentManagerTests : IDisposable
{
    /// <summary>
    /// Text printed when a passphrase does not open a key; the tests look for it in the console
    /// output.
    /// </summary>
    private const string Invalid = "The entered password is invalid.";
    private readonly ConfigFolder folder = new ConfigFolder();
    private readonly SshKeys keys = new SshKeys();

    public KeyAgentManagerTests()
    {
        // Options are loaded from the new folder before any test saves key files into them.
        OptionManager.LoadOptions();
    }

    public void Dispose()
    {
        // Stopping first means no agent is left running into the next test.
        KeyAgentManager.StopAgent();
        keys.Dispose();
        folder.Dispose();
    }

    [Fact]
    public void StartLoadsTheKeysMarkedToLoadAndTheSavedFilesAndStopRemovesThem()
    {
        Connection shared = KeyEntry(keys.Make("shared"), true);
        Connection skipped = KeyEntry(keys.Make("skipped"), false);
        Connection user = KeyEntry(keys.Make("user"), true);
        // The shared engine holds two key entries and the private engine a third; skipped is not
        // marked to load, so it must stay out of the agent.
        ConnectionEngine engine = PrivateKeyServiceTests.Engine(shared, skipped);
        engine.PrivateEngine = PrivateKeyServiceTests.Engine(user);
        // Personal credentials that hold key text and are marked for automatic loading add a
        // fourth key.
        engine.DataSource.MyPersonalCredentials = new Connection { ConnectionType = ConnectionType.Credential };
        engine.DataSource.MyPersonalCredentials.Credentials.CredentialType = CredentialResolverConnectionType.PrivateKey;
        engine.DataSource.MyPersonalCredentials.Credentials.PrivateKeyAutomaticallyLoadToKeyAgent = true;
        engine.DataSource.MyPersonalCredentials.Credentials.PrivateKey = new DataPrivateKey { PrivateKeyType = PrivateKeyType.Text, PrivateKeyData = File.ReadAllText(keys.Make("personal")) };
        string saved = keys.Make("saved");
        // A file saved to the options is loaded again when the agent starts.
        KeyAgentManager.SaveKeyFileToOptions(saved);

        KeyAgentManager.StartAgent(engine);

        Assert.True(KeyAgentManager.IsRunning);
        // Comments are sorted before the comparison because the order of loading is not asserted.
        Assert.Equal(["personal", "saved", "shared", "user"], KeyAgentManager.GetAllKeys().Select(key => key.Comment).Order());
        ProcessStartInfo list = new ProcessStartInfo("ssh-add", ["-l"]) { RedirectStandardOutput = true };
        list.Environment["SSH_AUTH_SOCK"] = DAgent.SocketPath;
        // ssh-add -l prints one line per key with the comment as its third space-separated field,
        // so this shows an outside client sees the same four keys.
        using (Process process = Process.Start(list))
            Assert.Equal(["personal", "saved", "shared", "user"], process.StandardOutput.ReadToEnd().Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(line => line.Split(' ')[2]).Order());
        KeyAgentManager.StopAgent();
        Assert.False(KeyAgentManager.IsRunning);
        Assert.Empty(KeyAgentManager.GetAllKeys());
        // Once the agent is stopped, even a saved file can no longer be added.
        Assert.False(KeyAgentManager.AddKeyFromFile(saved, false, null, true));
    }

    [Fact]
    public void KeyFileIsListedWithItsFileKeptAcrossARestartAndRemoved()
    {
        string file = keys.Make("plain");
        KeyAgentManager.StartAgent(PrivateKeyServiceTests.Engine());

        // Passing true saves the file to the options, which is why the key comes back after the
        // options are reloaded and the agent restarts.
        Assert.True(KeyAgentManager.AddKeyFromFile(file, true, null, false));
        Assert.Equal(file, Assert.Single(KeyAgentManager.GetAllKeys()).Path);

        KeyAgentManager.StopAgent();
        OptionManager.LoadOptions();
        KeyAgentManager.StartAgent(PrivateKeyServiceTests.Engine());
        DAgent.Key key = Assert.Single(KeyAgentManager.GetAllKeys());
        Assert.Equal(file, key.Path);

        // Removing the key also drops its file from the saved list, as the reload below shows.
        KeyAgentManager.RemoveKey(key);
        Assert.Empty(KeyAgentManager.GetAllKeys());
        OptionManager.LoadOptions();
        Assert.Empty(OptionManager.OptionExtension.KeyAgentLoadedPrivateKeyFiles);
    }

    [Fact]
    public void KeyFileWithAPassphraseLoadsGivenOrAskedAndAWrongOneIsRefusedAndNotSaved()
    {
        string file = keys.Make("locked", "secret");
        KeyAgentManager.StartAgent(PrivateKeyServiceTests.Engine());

        using (ConsoleSession session = new ConsoleSession())
        {
            // A wrong passphrase fails and prints the invalid message, and the file is not saved
            // even though saving was asked for.
            Assert.False(KeyAgentManager.AddKeyFromFile(file, true, "wrong", true));
            Assert.Contains(Invalid, session.Output);
        }

        Assert.Empty(OptionManager.OptionExtension.KeyAgentLoadedPrivateKeyFiles);
        Assert.True(KeyAgentManager.AddKeyFromFile(file, true, "secret", false));
        // RemoveAllKeys clears the saved file list as well.
        KeyAgentManager.RemoveAllKeys();
        Assert.Empty(OptionManager.OptionExtension.KeyAgentLoadedPrivateKeyFiles);

        // With no passphrase passed, the manager asks on the console and uses the answer.
        using (ConsoleSession session = new ConsoleSession("secret"))
            Assert.True(KeyAgentManager.AddKeyFromFile(file, false, null, false));
        KeyAgentManager.RemoveKeys(KeyAgentManager.GetAllKeys());
        // With no answer available on the console, the same file cannot be loaded.
        using (ConsoleSession session = new ConsoleSession())
            Assert.False(KeyAgentManager.AddKeyFromFile(file, false, null, false));
    }

    [Fact]
    public void KeyTextLoadsOnceAndRefusalsSayWhy()
    {
        string text = File.ReadAllText(keys.Make("text", "secret"));
        string publicKey = keys.Make("other") + ".pub";
        KeyAgentManager.StartAgent(PrivateKeyServiceTests.Engine());

        using ConsoleSession session = new ConsoleSession();
        Assert.True(KeyAgentManager.AddKeyFromText(text, "text", "secret"));
        // A second add of the same key is refused with the already-added message.
        Assert.False(KeyAgentManager.AddKeyFromText(text, "text", "secret"));
        Assert.False(KeyAgentManager.AddKeyFromText(File.ReadAllText(publicKey), "public", null));
        Assert.False(KeyAgentManager.AddKeyFromFile(publicKey, false, null, true));
        Assert.False(KeyAgentManager.AddKeyFromFile(publicKey, false, null, false));

        Assert.Contains("The private key is already added to the key agent.", session.Output);
        // Three refusals of the public key print the unsupported message only twice, so one of
        // those calls returns false without printing it.
        Assert.Equal(2, session.Output.Split("The private key format is not supported by the key agent.").Length - 1);
        // A key added from text carries no path.
        Assert.Null(Assert.Single(KeyAgentManager.GetAllKeys()).Path);
    }

    [Fact]
    public void EntriesLoadTheirKeyFromAKeyEntryFileOrTheirCredentialEntry()
    {
        Connection keyEntry = KeyEntry(keys.Make("entry", "secret"), false);
        // The key entry's file is locked, so the entry must carry the passphrase for it to load.
        keyEntry.Credentials.PrivateKey.PrivateKeyPassPhrase = "secret";
        Connection credential = new Connection { Name = "credential", ConnectionType = ConnectionType.Credential };
        credential.Credentials.CredentialType = CredentialResolverConnectionType.PrivateKey;
        credential.Credentials.PrivateKey = new DataPrivateKey { PrivateKeyType = PrivateKeyType.Text, PrivateKeyData = File.ReadAllText(keys.Make("credential")) };
        // The terminal has no key of its own and loads one through its credential entry, while the
        // orphan points at an ID that no entry holds and so loads nothing.
        Connection terminal = new Connection { Name = "server", ConnectionType = ConnectionType.SSHShell, CredentialConnectionID = credential.ID.ToString() };
        Connection orphan = new Connection { Name = "orphan", ConnectionType = ConnectionType.SSHShell, CredentialConnectionID = Guid.NewGuid().ToString() };
        ConnectionEngine engine = PrivateKeyServiceTests.Engine(keyEntry, credential, terminal, orphan);
        KeyAgentManager.StartAgent(engine);

        Assert.True(KeyAgentManager.LoadConnection(engine, keyEntry));
        Assert.True(KeyAgentManager.LoadConnection(engine, terminal));
        Assert.False(KeyAgentManager.LoadConnection(engine, orphan));
        Assert.False(KeyAgentManager.LoadConnection(engine, null));

        // The key loaded from a file keeps its path, while the one from credential text has none
        // and takes the credential's name as its comment.
        Assert.Equal([keyEntry.Credentials.PrivateKey.PrivateKeyFileName, null], KeyAgentManager.GetAllKeys().Select(key => key.Path));
        Assert.Equal("credential", KeyAgentManager.GetAllKeys()[1].Comment);
    }

    [Fact]
    public void ReloadListKeepsEachFileOnceLastSavedLast()
    {
        KeyAgentManager.SaveKeyFileToOptions("a");
        KeyAgentManager.SaveKeyFileToOptions("b");
        // Saving a again moves it behind b rather than adding a duplicate.
        KeyAgentManager.SaveKeyFileToOptions("a");
        OptionManager.LoadOptions();
        Assert.Equal(["b", "a"], OptionManager.OptionExtension.KeyAgentLoadedPrivateKeyFiles);

        // Clearing the list and reloading the options shows the removal was saved.
        KeyAgentManager.RemoveAllKeyFilesFromOptions();
        OptionManager.LoadOptions();
        Assert.Empty(OptionManager.OptionExtension.KeyAgentLoadedPrivateKeyFiles);
    }

    [Fact]
    public void KeySigningForAnSshClientIsLogged()
    {
        string file = keys.Make("used");
        File.WriteAllText(Path.Combine(keys.Folder, "message"), "hello");
        KeyAgentManager.StartAgent(PrivateKeyServiceTests.Engine());
        KeyAgentManager.AddKeyFromFile(file, false, null, true);
        StringWriter log = new StringWriter();
        TextWriterTraceListener listener = new TextWriterTraceListener(log);
        Trace.Listeners.Add(listener);
        try
        {
            // ssh-keygen -Y sign asks the agent to sign the message with the key matching the
            // public key file, which triggers the manager's log of key use.
            ProcessStartInfo start = new ProcessStartInfo("ssh-keygen", ["-Y", "sign", "-n", "file", "-f", file + ".pub", Path.Combine(keys.Folder, "message")]) { RedirectStandardError = true };
            start.Environment["SSH_AUTH_SOCK"] = DAgent.SocketPath;
            using Process process = Process.Start(start);
            process.WaitForExit();
            Assert.Equal(0, process.ExitCode);
        }
        finally
        {
            Trace.Listeners.Remove(listener);
        }

        // The log line names the file that the key came from.
        Assert.Contains("key used: " + file, log.ToString());
    }

    /// <summary>
    /// Builds an SSH key entry named after its key file and sets whether StartAgent loads it
    /// automatically.
    /// </summary>
    private static Connection KeyEntry(string file, bool loadAutomatically)
    {
        Connection entry = new Connection { Name = Path.GetFileName(file), ConnectionType = ConnectionType.SSHKey };
        entry.Credentials.CredentialType = CredentialResolverConnectionType.PrivateKey;
        entry.Credentials.PrivateKeyAutomaticallyLoadToKeyAgent = loadAutomatically;
        entry.Credentials.PrivateKey = new DataPrivateKey { PrivateKeyType = PrivateKeyType.File, PrivateKeyFileName = file };
        return entry;
    }
}
