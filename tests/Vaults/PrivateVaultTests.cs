/*
 * Tests PrivateConnectionService over an engine whose private engine reads a separate user vault
 * file holding one saved credential. The service finds entries in that vault by name and type,
 * rereads it on Refresh for the current data source engine, and picks an entry from a list of IDs.
 * Dispose clears the current engine because the Refresh test sets it.
 */
using Daldevel.RemoteDesktopManager;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.DataSources;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Services;
using Daldevel.Tests.Application;
using Xunit;

namespace Daldevel.Tests.Vaults;

public class PrivateVaultTests : IDisposable
{
    private readonly ConfigFolder config = new();
    private readonly PrivateConnectionService service = new();
    private readonly ConnectionEngine engine;
    private readonly Connection saved = new() { Name = "web01-admin", ConnectionType = ConnectionType.Credential };

    public PrivateVaultTests()
    {
        engine = new ConnectionEngine(new BaseConnectionDataSource { FileName = Path.Combine(config.Path, "shared.xml") });
        var userVault = new BaseConnectionDataSource { FileName = Path.Combine(config.Path, "user.xml") };
        // The credential is saved before the private engine is built on this data source.
        userVault.SaveConnection(saved);
        engine.PrivateEngine = new ConnectionEngine(userVault);
    }

    public void Dispose()
    {
        EngineCurrencyManager.DataSourceEngine = null;
        config.Dispose();
    }

    [Fact]
    public void AnEntrySavedInTheUserVaultIsFoundByName()
    {
        Assert.True(service.IsSupported(engine));
        // The search ignores case and is limited to the requested connection types.
        var found = service.FindConnectionIDByName(engine, new PrivateVaultSearchParameter { SearchString = "WEB01-admin", ConnectionTypes = new[] { ConnectionType.Credential } });
        Assert.Equal(saved.ID.ToString(), found.GetConnectionID());

        // The same name with a type the entry does not have is not found.
        Assert.Null(service.FindConnectionIDByName(engine, new PrivateVaultSearchParameter { SearchString = "web01-admin", ConnectionTypes = new[] { ConnectionType.RemoteDesktop } }));
        var withoutVault = new ConnectionEngine(new BaseConnectionDataSource());
        // Without a private engine, the service is unsupported and a search returns null.
        Assert.False(service.IsSupported(withoutVault));
        Assert.Null(service.FindConnectionIDByName(withoutVault, new PrivateVaultSearchParameter { SearchString = "web01-admin" }));
    }

    [Fact]
    public void RefreshReadsTheUserVaultAnewForTheCurrentDataSource()
    {
        // A second data source on the same user vault file saves an entry the private engine has
        // not seen yet.
        var elsewhere = new BaseConnectionDataSource { FileName = Path.Combine(config.Path, "user.xml") };
        elsewhere.Load();
        elsewhere.SaveConnection(new Connection { Name = "added elsewhere" });

        EngineCurrencyManager.DataSourceEngine = engine;
        service.Refresh(engine);

        // Refresh binds the service to the engine's private engine and rereads it, so the new
        // entry shows up.
        Assert.Same(engine.PrivateEngine, service.Engine);
        Assert.True(service.IsCurrent);
        Assert.Contains(engine.PrivateEngine.Connections, c => c.Name == "added elsewhere");

        EngineCurrencyManager.DataSourceEngine = new ConnectionEngine(new BaseConnectionDataSource());
        // IsCurrent turns false once another engine becomes current.
        Assert.False(service.IsCurrent);
    }

    [Fact]
    public void TheEntryChosenInTheListComesBackAndCancelGivesNone()
    {
        var other = new Connection { Name = "db01-admin", ConnectionType = ConnectionType.Credential };
        engine.PrivateEngine.DataSource.SaveConnection(other);
        // The middle ID matches no entry in the vault.
        var ids = new List<string> { saved.ID.ToString(), Guid.NewGuid().ToString(), other.ID.ToString() };

        using (var console = new ConsoleSession("2", "1"))
        {
            Assert.Equal(other.ID.ToString(), service.SelectConnectionFromList(engine, ids));
            // The unknown ID is left out, so only two entries are listed and choice 2 is the
            // second credential.
            Assert.DoesNotContain("3.", console.Output);
        }

        using (new ConsoleSession("1", "2"))
        {
            // Answering 2 at the second step returns no entry.
            Assert.Null(service.SelectConnectionFromList(engine, ids));
        }
    }
}
