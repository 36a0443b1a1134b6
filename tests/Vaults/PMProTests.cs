/*
 * Tests PMProService reading account names and passwords from a server started for each test
 * instance, with one token and one account on resource db01. Tokens can also be kept locally in
 * the sensitive options for each data source and referenced from an entry by the local-token
 * prefix plus the token ID. The constructor makes this test's engine current, and Dispose clears
 * it and stops the server.
 */
using Daldevel.RemoteDesktopManager;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.DataSources;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Services;
using PMPro.Loopback;
using Xunit;

namespace Daldevel.Tests.Vaults;

public class PMProTests : IDisposable
{
    private readonly ConfigFolder config = new();
    private readonly LoopbackPMPro server = LoopbackPMPro.Start();
    private readonly PMProService service = new();
    private readonly ConnectionEngine engine = new(new BaseConnectionDataSource());

    public PMProTests()
    {
        server.AddToken("api-token-1");
        server.AddAccount("db01", "sa", "S3cret!");
        EngineCurrencyManager.DataSourceEngine = engine;
    }

    public void Dispose()
    {
        EngineCurrencyManager.DataSourceEngine = null;
        server.Dispose();
        config.Dispose();
    }

    [Fact]
    public void AnEntryGetsItsAccountAndPasswordFromTheServerWithItsToken()
    {
        CredentialsConnection entry = Entry("api-token-1");

        Assert.Equal("sa", service.GetAccountName(entry));
        Assert.Equal("S3cret!", service.GetPassword(entry));
    }

    [Fact]
    public void ATokenKeptOnThisComputerIsFoundByItsReferenceForItsDataSourceOnly()
    {
        // Only tokens whose data source ID matches this engine's data source count as its local
        // tokens.
        PMProToken mine = new() { DataSourceID = engine.DataSource.ID, Name = "mine", Token = "api-token-1" };
        OptionManager.OptionSensitive.PMProTokens.Add(mine);
        OptionManager.OptionSensitive.PMProTokens.Add(new PMProToken { DataSourceID = Guid.NewGuid(), Token = "other" });

        Assert.Equal(new[] { mine }, service.GetAllLocalTokens(engine));
        // The prefixed reference resolves to the stored token even though GetPassword is given no
        // engine.
        Assert.Equal("S3cret!", service.GetPassword(Entry(PMProManager.LocalTokenPrefix + mine.ID)));
        // A value without the prefix is returned unchanged.
        Assert.Equal("plain-token", service.ResolveLocalToken(engine, "plain-token"));
    }

    [Fact]
    public void AnUnknownTokenReferenceFails()
    {
        string reference = PMProManager.LocalTokenPrefix + Guid.NewGuid();

        var error = Assert.Throws<InvalidOperationException>(() => service.ResolveLocalToken(engine, reference));
        // A reference to an ID that is not in the options throws, and the message names the
        // reference.
        Assert.Contains(reference, error.Message);
    }

    [Fact]
    public void ARefusedTokenOrAnUnknownAccountFailsWithTheServersMessage()
    {
        // Server refusals come back as InvalidOperationException carrying the server's message
        // text.
        Assert.Equal("Invalid API token", Assert.Throws<InvalidOperationException>(() => service.GetPassword(Entry("wrong"))).Message);

        CredentialsConnection unknown = Entry("api-token-1");
        unknown.PMProAccountName = "nobody";
        Assert.Equal("Resource or account not found", Assert.Throws<InvalidOperationException>(() => service.GetPassword(unknown)).Message);
    }

    private CredentialsConnection Entry(string token)
    {
        return new CredentialsConnection { PMProUrl = server.Url, PMProToken = token, PMProResourceName = "db01", PMProAccountName = "sa" };
    }
}
