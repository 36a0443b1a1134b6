/*
 * Tests OnePasswordService sign-in by user account and by service account, lookup of vaults and
 * items, choosing an item for an entry, and local keychain files. The same server description is
 * written under both the test host and the Eu endpoint host, so either way of reaching it finds
 * the same users, token and vaults. A service instance keeps the signed-in vaults between calls,
 * and a failed sign-in leaves none.
 */
using Daldevel.RemoteDesktopManager;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.DataSources;
using Daldevel.RemoteDesktopManager.Services;
using Daldevel.RemoteDesktopManager.StringModules;
using Daldevel.Tests.Application;
using Newtonsoft.Json;
using OnePasswordManagement;
using Xunit;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.Tests.Vaults;

public class OnePasswordTests : IDisposable
{
    private const string Url = "https://onepassword.test";
    private readonly ConfigFolder config = new();
    private readonly OnePasswordService service = new();
    private readonly ConnectionEngine engine = new(new BaseConnectionDataSource());

    public OnePasswordTests()
    {
        var server = new
        {
            users = new object[]
            {
                new { username = "ana@example.test", password = "pw", accountKey = "A3-KEY", passcode = "123456" },
                new { username = "bob@example.test", password = "bobpw", accountKey = "A3-BOB" }
            },
            serviceAccountTokens = new[] { "ops_token" },
            vaults = new object[]
            {
                new { id = "v1", name = "Private", accounts = new[] { new { id = "i1", name = "Mail", username = "ana", password = "m" } } },
                new { id = "v2", name = "Shared", accounts = new[] { new { id = "i2", name = "Router", username = "admin", password = "r" }, new { id = "i3", name = "NAS", username = "root", password = "n" } } }
            }
        };
        VaultFiles.Write(config, "OnePassword", "onepassword.test", server);
        VaultFiles.Write(config, "OnePassword", "my.1password.eu", server);
    }

    public void Dispose() => config.Dispose();

    [Fact]
    public void AUserSignsInWithTheAuthenticatorCodeAndGetsTheVaultsAndAnItem()
    {
        using (var console = new ConsoleSession("123456", "1"))
        {
            // Signing in as the first user asks for the authenticator code, which the first
            // scripted answer supplies.
            Assert.NotNull(service.Initialize(engine, "ana@example.test", "pw", "A3-KEY", Guid.NewGuid().ToString(), Url, OnePasswordLoginMethod.UserAccount));
            Assert.Contains("Enter the GoogleAuthenticator code.", console.Output);
        }

        Assert.Equal(new[] { "Private", "Shared" }, service.Vaults.Select(v => v.Name));
        // The vault name matches regardless of case, and items keep their stored order.
        Keychain shared = service.GetKeyChain(engine, "shared");
        Assert.Equal(new[] { "Router", "NAS" }, shared.Items.Select(i => i.Title));
        Assert.Equal("r", shared.Items[0].Password);
    }

    [Fact]
    public void AServiceAccountSignsInAtAnEndpointWithItsToken()
    {
        Assert.NotNull(service.Initialize(engine, null, "ops_token", null, null, OnePasswordWebEndpoint.Eu, OnePasswordLoginMethod.ServiceAccount));
        Assert.Equal(2, service.Vaults.Length);

        using (new ConsoleSession())
        {
            // A wrong token returns null and clears the vaults from the earlier sign-in.
            Assert.Null(service.Initialize(engine, null, "wrong", null, null, OnePasswordWebEndpoint.Eu, OnePasswordLoginMethod.ServiceAccount));
        }

        Assert.Empty(service.Vaults);
    }

    [Fact]
    public void AnEntryAsksItsEmptyPasswordSignsInAndTheChosenItemComesBack()
    {
        var entry = new CredentialsConnection { OnePasswordUrl = Url, OnePasswordUserName = "bob@example.test", OnePasswordAccountKey = "A3-BOB", OnePasswordVaultName = "Shared" };

        // The entry has no password, so the first answer is typed as the password; the remaining
        // answers lead to the second item of the Shared vault.
        using var console = new ConsoleSession("bobpw", "1", "2", "1");
        KeychainItem item = service.SelectOnePasswordEntry(engine, entry);

        Assert.Equal("NAS", item.Title);
        Assert.Contains("Enter the password of bob@example.test.", console.Output);
    }

    [Fact]
    public void ALocalKeychainOpensWithItsMasterPasswordByNameOrByEntry()
    {
        string path = Path.Combine(config.Path, "Home.json");
        // A local keychain is a JSON file that holds its master password and its items.
        File.WriteAllText(path, JsonConvert.SerializeObject(new { masterPassword = "master", items = new[] { new { uuid = "k1", title = "Wifi", password = "w" } } }));

        Assert.Equal("Wifi", service.GetKeyChain(engine, path, "master").Items.Single().Title);
        // Opened by entry, the keychain takes its name from the file name without the extension.
        Assert.Equal("Home", service.GetKeyChain(engine, new CredentialsConnection { OnePasswordDatabaseName = path, OnePasswordPassword = "master" }).Name);

        using var console = new ConsoleSession();
        Assert.Null(service.GetKeyChain(engine, path, "wrong"));
        Assert.Contains("Unable to open the 1Password vault", console.Output);
    }

    [Fact]
    public void AWrongPasswordShowsTheErrorAndACanceledCodeCancels()
    {
        using (var console = new ConsoleSession())
        {
            Assert.Null(service.Initialize(engine, "ana@example.test", "bad", "A3-KEY", null, Url, OnePasswordLoginMethod.UserAccount));
            Assert.Contains("Unable to connect to 1Password", console.Output);
            // After the failed sign-in, no vault is available by name.
            Assert.Null(service.GetKeyChain(engine, "Shared"));
        }

        // An empty code followed by choice 2 cancels the sign-in with an exception.
        using (new ConsoleSession("", "2"))
        {
            Assert.Throws<UserCancelConnectionException>(() => service.Initialize(engine, "ana@example.test", "pw", "A3-KEY", null, Url, OnePasswordLoginMethod.UserAccount));
        }
    }
}
