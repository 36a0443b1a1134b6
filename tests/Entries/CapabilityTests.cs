using Daldevel.RemoteDesktopManager;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.DataSources;
using Daldevel.RemoteDesktopManager.Managers;
using Xunit;

namespace Daldevel.Tests.Entries;

public class CapabilityTests
{
    private static bool[] Supports(ConnectionEngine engine, ConnectionType type, string subType = null)
    {
        return new[]
        {
            ConnectionTypeManager.SupportEmbedded(engine, type, subType, 0), ConnectionTypeManager.SupportExternal(engine, type, subType, 0),
            ConnectionTypeManager.SupportCredentials(engine, type, subType), ConnectionTypeManager.SupportConsole(engine, type, subType),
            ConnectionTypeManager.SupportNoConsole(engine, type, subType), ConnectionTypeManager.SupportLogOff(engine, type, subType),
            ConnectionTypeManager.SupportPing(engine, type, subType), ConnectionTypeManager.SupportNetworkScan(engine, type, subType),
            ConnectionTypeManager.SupportFullScreen(engine, type, subType), ConnectionTypeManager.SupportReconnectEmbedded(engine, type, subType),
            ConnectionTypeManager.SupportOpen(engine, type, subType), ConnectionTypeManager.SupportParentHypervisorHost(engine, type, subType),
            ConnectionTypeManager.SupportNoCredentialLogon(engine, type, subType), ConnectionTypeManager.SupportCustomOpen(engine, type, subType),
            ConnectionTypeManager.SupportHostRepository(engine, type, subType), ConnectionTypeManager.SupportCredentialRepository(engine, type, subType),
            ConnectionTypeManager.SupportBatchEdit(engine, type, subType), ConnectionTypeManager.SupportPreConnect(engine, type, subType),
            ConnectionTypeManager.SupportKeepTabOpenedOnDisconnect(engine, type, subType), ConnectionTypeManager.SupportAfterDisconnectEvent(engine, type, subType),
            ConnectionTypeManager.SupportUserSettings(engine, type, subType)
        };
    }

    [Fact]
    public void EachKindSaysWhatItSupports()
    {
        var engine = EntryData.Engine();
        const bool T = true, F = false;

        Assert.Equal(new[] { T, T, T, T, T, T, T, T, T, T, T, F, T, F, T, T, T, T, T, T, T }, Supports(engine, ConnectionType.RemoteDesktop));
        Assert.Equal(new[] { T, T, T, F, F, F, T, T, T, T, T, F, F, F, T, T, T, T, T, T, T }, Supports(engine, ConnectionType.SSHShell));
        Assert.Equal(new[] { F, T, F, F, F, F, F, F, F, F, T, F, T, T, F, F, T, T, F, F, F }, Supports(engine, ConnectionType.Shortcut));
        Assert.Equal(new[] { F, T, T, F, F, F, T, T, F, F, T, T, F, F, T, T, T, T, F, F, F }, Supports(engine, ConnectionType.VMware));
        Assert.Equal(new[] { F, F, T, F, F, F, F, F, F, F, F, F, F, F, F, T, T, F, F, F, F }, Supports(engine, ConnectionType.Credential, "Anything"));
        Assert.Equal(new bool[21], Supports(engine, ConnectionType.HubSecureNote));
        Assert.True(ConnectionTypeManager.SupportUserSettings(null, ConnectionType.Group, null));

        var rdp = EntryData.Entry(ConnectionType.RemoteDesktop, "server.local");
        var vnc = EntryData.Entry(ConnectionType.VNC, "desk.local");
        var ssh = EntryData.Entry(ConnectionType.SSHShell, "shell.local");
        Assert.True(ConnectionTypeManager.SupportNoCredentialLogon(engine, new[] { rdp, vnc }));
        Assert.False(ConnectionTypeManager.SupportNoCredentialLogon(engine, new[] { rdp, ssh, vnc }));
        Assert.True(ConnectionTypeManager.SupportNoCredentialLogon(engine, new Connection[0]));
        Assert.False(ConnectionTypeManager.SupportNoCredentialLogon(engine, (Connection[])null));
    }

    [Fact]
    public void EntryDependentSupport()
    {
        var engine = EntryData.Engine();
        var rdp = EntryData.Entry(ConnectionType.RemoteDesktop, "server.local");
        var document = EntryData.Entry(ConnectionType.Document);
        var credential = EntryData.Credential("u", "p");

        Assert.True(ConnectionTypeManager.SupportEmbedded(engine, rdp));
        rdp.IsExternalRepository = true;
        Assert.False(ConnectionTypeManager.SupportEmbedded(engine, rdp));
        Assert.False(ConnectionTypeManager.SupportExternal(engine, rdp));
        Assert.True(ConnectionTypeManager.SupportEmbedded(engine, document));
        Assert.False(ConnectionTypeManager.SupportExternal(engine, document));
        document.Document.FileName = "manual.pdf";
        Assert.True(ConnectionTypeManager.SupportExternal(engine, document));

        Assert.True(ConnectionTypeManager.SupportAttachedDocument(document));
        Assert.False(ConnectionTypeManager.SupportAttachedDocument(credential));
        credential.Credentials.CredentialType = CredentialResolverConnectionType.DVLSDocumentCredential;
        Assert.True(ConnectionTypeManager.SupportAttachedDocument(credential));
        Assert.False(ConnectionTypeManager.SupportConnectionString(engine, credential));
        credential.Credentials.CredentialType = CredentialResolverConnectionType.CredentialConnectionString;
        Assert.True(ConnectionTypeManager.SupportConnectionString(engine, credential));
        Assert.True(ConnectionTypeManager.SupportConnectionString(engine, EntryData.Entry(ConnectionType.Database)));
        Assert.False(ConnectionTypeManager.SupportConnectionString(engine, EntryData.Entry(ConnectionType.Group)));

        Assert.True(ConnectionTypeManager.SupportForceLogOff(engine, EntryData.Entry(ConnectionType.RemoteDesktop)));
        Assert.False(ConnectionTypeManager.SupportForceLogOff(engine, EntryData.Entry(ConnectionType.VNC)));
        Assert.True(ConnectionTypeManager.SupportLinkableVPN(engine, EntryData.Entry(ConnectionType.SSHShell), VPNApplication.OpenVPN));
        Assert.False(ConnectionTypeManager.SupportLinkableVPN(engine, EntryData.Entry(ConnectionType.VPN)));
        Assert.False(ConnectionTypeManager.SupportLinkableVPN(engine, EntryData.Entry(ConnectionType.CommandLine)));
        Assert.True(ConnectionTypeManager.SupportNavigateTo(engine, EntryData.Entry(ConnectionType.WebBrowser)));
        Assert.False(ConnectionTypeManager.SupportNavigateTo(engine, null));

        Assert.True(ConnectionTypeManager.SupportSessionRecording(engine, ConnectionType.VNC, "TightVNC"));
        Assert.False(ConnectionTypeManager.SupportSessionRecording(engine, ConnectionType.VNC, "UltraVNC"));
        Assert.Equal(ConnectionLogCloseMode.LogOff, ConnectionTypeManager.SupportLogCloseEmbedded(engine, ConnectionType.RemoteDesktop, null));
        Assert.Equal(ConnectionLogCloseMode.None, ConnectionTypeManager.SupportLogCloseEmbedded(engine, ConnectionType.Citrix, null));
        Assert.Equal(ConnectionLogCloseMode.None, ConnectionTypeManager.SupportLogCloseExternal(engine, ConnectionType.RemoteDesktop, null));
        Assert.True(ConnectionTypeManager.SupportSecureGatewayUsage(ConnectionType.SSHShell, false));
        Assert.False(ConnectionTypeManager.SupportSecureGatewayUsage(ConnectionType.SSHShell, true));
    }

    [Fact]
    public void AdvancedPowerShellSettings()
    {
        var engine = EntryData.Engine();
        Assert.True(ConnectionTypeManager.SupportsAdvancedPowershellSettings(engine, EntryData.Entry(ConnectionType.RemoteDesktop)));
        Assert.False(ConnectionTypeManager.SupportsAdvancedPowershellSettings(engine, EntryData.Entry(ConnectionType.Group)));
        var defaults = EntryData.Entry(ConnectionType.PowerShell);
        defaults.ID = HubPamSubDataSource.DefaultPAMPowerShellSettingsId;
        Assert.False(ConnectionTypeManager.SupportsAdvancedPowershellSettings(engine, defaults));
        engine.DataSource.Pam.IsAdvancedPowerShellSettingsSupported = true;
        Assert.True(ConnectionTypeManager.SupportsAdvancedPowershellSettings(engine, EntryData.Entry(ConnectionType.Group)));
    }

    [Fact]
    public void DefaultActionsComeFromTheOptions()
    {
        using var folder = new ConfigFolder();
        var rdp = EntryData.Entry(ConnectionType.RemoteDesktop);

        Assert.Equal(OpenConnectionMode.Embedded, ConnectionTypeManager.GetDefaultAction(rdp));
        Assert.Equal(OpenConnectionMode.External, ConnectionTypeManager.GetDefaultVPNAction(rdp));
        OptionManager.Options.DefaultSessionAction = DefaultEntryAction.Window;
        OptionManager.Options.DefaultVPNAction = DefaultEntryAction.Tab;
        Assert.Equal(OpenConnectionMode.Window, ConnectionTypeManager.GetDefaultAction(rdp));
        Assert.Equal(OpenConnectionMode.Tab, ConnectionTypeManager.GetDefaultVPNAction(rdp));
        OptionManager.Options.DefaultSessionAction = DefaultEntryAction.Preview;
        Assert.Equal(OpenConnectionMode.Undefined, ConnectionTypeManager.GetDefaultAction(rdp));
        Assert.Equal(OpenConnectionMode.Undefined, ConnectionTypeManager.GetDefaultVPNAction(null));
    }

    [Fact]
    public void WebBrowserExtensionMode()
    {
        using var folder = new ConfigFolder();
        var engine = EntryData.Engine();
        var web = new WebConnection();
        var dataEntry = new DataEntryConnection { WebBrowserExtensionMode = Daldevel.RemoteDesktopManager.WebBrowserExtensionMode.Default };

        OptionManager.Options.DefaultWebBrowserExtensionMode = Daldevel.RemoteDesktopManager.WebBrowserExtensionMode.Disabled;
        Assert.Equal(Daldevel.RemoteDesktopManager.WebBrowserExtensionMode.Disabled, ConnectionTypeManager.GetWebBrowserExtensionMode(engine, web));
        web.EnableWebBrowserExtension = true;
        Assert.Equal(Daldevel.RemoteDesktopManager.WebBrowserExtensionMode.InternalBrowser, ConnectionTypeManager.GetWebBrowserExtensionMode(engine, web));

        OptionManager.Options.DefaultWebBrowserExtensionMode = Daldevel.RemoteDesktopManager.WebBrowserExtensionMode.InternalBrowser;
        Assert.Equal(Daldevel.RemoteDesktopManager.WebBrowserExtensionMode.Disabled, ConnectionTypeManager.GetWebBrowserExtensionMode(engine, dataEntry));
        dataEntry.WebEnableWebBrowserExtension = true;
        Assert.Equal(Daldevel.RemoteDesktopManager.WebBrowserExtensionMode.InternalBrowser, ConnectionTypeManager.GetWebBrowserExtensionMode(engine, dataEntry));
    }

    [Fact]
    public void ConnectionOverrides()
    {
        var engine = EntryData.Engine();
        var rdpOverride = ConnectionTypeManager.CreateConnectionOverride(engine, ConnectionType.RemoteDesktop, null);
        var none = ConnectionTypeManager.CreateConnectionOverride(engine, ConnectionType.CommandLine, null);

        Assert.Equal(ConnectionType.RemoteDesktop, rdpOverride.ConnectionType);
        Assert.Null(none.ConnectionType);
        Assert.Null(ConnectionTypeManager.CreateConnectionOverride(engine, ConnectionType.HubSecureNote, null).ConnectionType);
    }
}
