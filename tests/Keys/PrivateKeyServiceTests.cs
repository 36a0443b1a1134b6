/*
 * Tests how PrivateKeyService finds an SSH entry's private key and derives a public key from
 * private key text. ResolvePrivateKey returns a key from one of three places: the entry's own
 * terminal settings, a linked entry in the given engine, or a credential in the engine's
 * PrivateEngine. Variables such as $USERNAME$ are expanded, and the entry itself is left
 * unchanged. ApplyPrivateKey writes the resolved key into entry.Terminal.PrivateKey. The public
 * key tests use real keys made by ssh-keygen, with a ConsoleSession supplying prompt answers and
 * capturing output.
 */
using Daldevel.RemoteDesktopManager;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.DataSources;
using Daldevel.RemoteDesktopManager.Data;
using Daldevel.RemoteDesktopManager.Services;
using Daldevel.Tests.Application;
using Xunit;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.Tests.Keys;

public class PrivateKeyServiceTests
{
    /// <summary>
    /// xUnit builds a new class instance for each test, so each test gets its own service.
    /// </summary>
    private readonly PrivateKeyService service = new PrivateKeyService();

    [Fact]
    public void EntrysOwnKeyFileResolvesWithItsVariables()
    {
        // $USERNAME$ is filled from the entry's UserName when the key is resolved.
        Connection entry = SshEntry(new DataPrivateKey { PrivateKeyType = PrivateKeyType.File, PrivateKeyFileName = "/keys/$USERNAME$.key", PrivateKeyPassPhrase = "pass" });
        entry.UserName = "alice";

        DataPrivateKey key = service.ResolvePrivateKey(Engine(entry), entry);

        Assert.Equal(PrivateKeyType.File, key.PrivateKeyType);
        Assert.Equal("/keys/alice.key", key.PrivateKeyFileName);
        Assert.Equal("pass", key.PrivateKeyPassPhrase);
        // The entry keeps the unexpanded path; only the returned key carries the substitution.
        Assert.Equal("/keys/$USERNAME$.key", entry.Terminal.PrivateKey.PrivateKeyFileName);
    }

    [Fact]
    public void KeyOfTheCredentialEntryInTheUserVaultResolvesAndIsApplied()
    {
        Connection credential = KeyCredential(new DataPrivateKey { PrivateKeyType = PrivateKeyType.Text, PrivateKeyData = "KEY TEXT", PrivateKeyPassPhrase = "pass" });
        Connection entry = SshEntry(null);
        entry.CredentialConnectionID = credential.ID.ToString();
        ConnectionEngine engine = Engine(entry);
        // The credential exists only in the private engine, so resolution has to look there when
        // the entry's own engine lacks it.
        engine.PrivateEngine = Engine(credential);

        Assert.Equal("KEY TEXT", service.ResolvePrivateKey(engine, entry).PrivateKeyData);
        // Resolving does not write to the entry; only ApplyPrivateKey does.
        Assert.Null(entry.Terminal.PrivateKey);

        service.ApplyPrivateKey(engine, entry);

        Assert.Equal(PrivateKeyType.Text, entry.Terminal.PrivateKey.PrivateKeyType);
        Assert.Equal("KEY TEXT", entry.Terminal.PrivateKey.PrivateKeyData);
        Assert.Equal("pass", entry.Terminal.PrivateKey.PrivateKeyPassPhrase);

        // An SSH key entry holds its key in its credentials.
        Connection keyEntry = new Connection { ConnectionType = ConnectionType.SSHKey };
        keyEntry.Credentials.PrivateKey = new DataPrivateKey { PrivateKeyType = PrivateKeyType.Text, PrivateKeyData = "KEY ENTRY" };
        Connection user = SshEntry(null);
        user.CredentialConnectionID = keyEntry.ID.ToString();
        // Here both entries share one engine, and the key comes from the Credentials of the SSH
        // key entry.
        Assert.Equal("KEY ENTRY", service.ResolvePrivateKey(Engine(keyEntry, user), user).PrivateKeyData);
    }

    [Fact]
    public void NothingResolvesWithoutAKey()
    {
        // This credential entry's credential type is not PrivateKey, so linking to it yields no
        // key.
        Connection password = new Connection { ConnectionType = ConnectionType.Credential };
        Connection linked = SshEntry(null);
        linked.CredentialConnectionID = password.ID.ToString();
        Connection missing = SshEntry(null);
        // This link points to an ID that no entry has.
        missing.CredentialConnectionID = Guid.NewGuid().ToString();
        // A File key without a file name counts as no key.
        Connection empty = SshEntry(new DataPrivateKey { PrivateKeyType = PrivateKeyType.File });
        ConnectionEngine engine = Engine(password, linked, missing, empty);

        Assert.Null(service.ResolvePrivateKey(engine, linked));
        Assert.Null(service.ResolvePrivateKey(engine, missing));
        Assert.Null(service.ResolvePrivateKey(engine, empty));
        // Applying when nothing resolves must not throw, and it leaves the entry's key null.
        service.ApplyPrivateKey(engine, missing);
        Assert.Null(missing.Terminal.PrivateKey);
    }

    [Fact]
    public void PublicKeyOfAPrivateKeyWithAndWithoutPassphrase()
    {
        using SshKeys keys = new SshKeys();
        string plain = keys.Make("plain");
        string locked = keys.Make("locked", "secret");

        // The expected line is the key type and data from the .pub file, plus the comment
        // ssh-keygen stored in the private key. A null passphrase is enough for an unencrypted
        // key.
        Assert.Equal(SshKeys.PublicKey(plain) + " plain", service.GetPublicKeyFromPrivateKey(null, File.ReadAllText(plain), null, false));
        Assert.Equal(SshKeys.PublicKey(locked) + " locked", service.GetPublicKeyFromPrivateKey(null, File.ReadAllText(locked), "secret", false));
    }

    [Fact]
    public void PublicKeyAsksForThePassphraseWhenToldTo()
    {
        using SshKeys keys = new SshKeys();
        string locked = keys.Make("locked", "secret");

        // With the last argument set to true, the passphrase is read from the console and the
        // stored one is ignored.
        using (ConsoleSession session = new ConsoleSession("secret"))
            Assert.Equal(SshKeys.PublicKey(locked) + " locked", service.GetPublicKeyFromPrivateKey(null, File.ReadAllText(locked), "stored but not used", true));

        // With no console input nothing is returned, even though the stored passphrase is correct.
        using (ConsoleSession session = new ConsoleSession())
            Assert.Null(service.GetPublicKeyFromPrivateKey(null, File.ReadAllText(locked), "secret", true));
    }

    [Fact]
    public void WrongOrMissingPassphraseGivesNoPublicKeyAndSaysSo()
    {
        using SshKeys keys = new SshKeys();
        string locked = keys.Make("locked", "secret");
        // This RSA key is written in the PEM format rather than the OpenSSH one, so passphrase
        // handling is covered for both formats.
        string pem = keys.Make("pem", "secret", "-t", "rsa", "-m", "PEM");

        using ConsoleSession session = new ConsoleSession();
        Assert.Null(service.GetPublicKeyFromPrivateKey(null, File.ReadAllText(locked), "wrong", false));
        Assert.Null(service.GetPublicKeyFromPrivateKey(null, File.ReadAllText(locked), null, false));
        Assert.Null(service.GetPublicKeyFromPrivateKey(null, File.ReadAllText(pem), "wrong", false));
        Assert.Null(service.GetPublicKeyFromPrivateKey(null, "not a key", null, false));
        // Split gives one more part than there are messages, so three messages give four parts,
        // hence the minus one. Four calls fail but only three report, so one failure is expected
        // to be silent.
        Assert.Equal(3, session.Output.Split("The entered password is invalid.").Length - 1);
    }

    /// <summary>
    /// Builds an engine over a new data source that holds the given entries; called with none, it
    /// gives an empty engine.
    /// </summary>
    internal static ConnectionEngine Engine(params Connection[] connections)
    {
        BaseConnectionDataSource dataSource = new BaseConnectionDataSource { DataSourceType = DataSourceType.ExcludeCurrentDataSource };
        foreach (Connection connection in connections)
            dataSource.SaveConnection(connection);

        return new ConnectionEngine(dataSource);
    }

    private static Connection SshEntry(DataPrivateKey key)
    {
        Connection entry = new Connection { Name = "server", ConnectionType = ConnectionType.SSHShell, Url = "server.test" };
        // Null is passed for entries that must get their key through a credential link.
        entry.Terminal.PrivateKey = key;
        return entry;
    }

    private static Connection KeyCredential(DataPrivateKey key)
    {
        Connection credential = new Connection { Name = "key", ConnectionType = ConnectionType.Credential };
        // Setting this type is what marks the credential as holding a key, unlike the plain
        // credential used in NothingResolvesWithoutAKey.
        credential.Credentials.CredentialType = CredentialResolverConnectionType.PrivateKey;
        credential.Credentials.PrivateKey = key;
        return credential;
    }
}
