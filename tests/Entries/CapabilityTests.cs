/*
 * Checks ConnectionTypeManager's Support answers per connection kind, per entry and per option.
 * Supports gathers 21 flags in a fixed order for one kind, so a whole row can be compared against
 * an expected table. Other tests cover answers that depend on entry fields, on the data source's
 * PAM settings, or on OptionManager defaults; that last group needs a ConfigFolder so the options
 * start from defaults.
 */
using Daldevel.RemoteDesktopManager;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;
using Xunit;
using static Daldevel.RemoteDesktopManager.Managers.ConnectionTypeManager;
using static Daldevel.RemoteDesktopManager.ConnectionType;
using static Daldevel.Tests.Entries.EntryData;

namespace Daldevel.Tests.Entries;

public class CapabilityTests
{
    /// <summary>
    /// Order matters: each expected array in EachKindSaysWhatItSupports lists flags in exactly this
    /// sequence, so inserting or moving a call means rewriting every expected row.
    /// </summary>
    private static bool[] Supports(ConnectionEngine engine, ConnectionType type, string subType = null)
    {
        return new[]
        {
            SupportEmbedded(engine, type, subType, 0), SupportExternal(engine, type, subType, 0),
            SupportCredentials(engine, type, subType), SupportConsole(engine, type, subType),
            SupportNoConsole(engine, type, subType), SupportLogOff(engine, type, subType),
            SupportPing(engine, type, subType), SupportNetworkScan(engine, type, subType),
            SupportFullScreen(engine, type, subType), SupportReconnectEmbedded(engine, type, subType),
            SupportOpen(engine, type, subType), SupportParentHypervisorHost(engine, type, subType),
            SupportNoCredentialLogon(engine, type, subType), SupportCustomOpen(engine, type, subType),
            SupportHostRepository(engine, type, subType), SupportCredentialRepository(engine, type, subType),
            SupportBatchEdit(engine, type, subType), SupportPreConnect(engine, type, subType),
            SupportKeepTabOpenedOnDisconnect(engine, type, subType), SupportAfterDisconnectEvent(engine, type, subType),
            SupportUserSettings(engine, type, subType)
        };
    }

    [Fact]
    public void EachKindSaysWhatItSupports()
    {
        var engine = Engine();
        const bool T = true, F = false;

        // Read against Supports: Remote Desktop lacks only the parent hypervisor host (12th flag)
        // and custom open (14th flag).
        Assert.Equal(new[] { T, T, T, T, T, T, T, T, T, T, T, F, T, F, T, T, T, T, T, T, T }, Supports(engine, RemoteDesktop));
        // A shortcut supports only external open, open, no-credential logon, custom open, batch
        // edit and pre-connect.
        Assert.Equal(new[] { F, T, F, F, F, F, F, F, F, F, T, F, T, T, F, F, T, T, F, F, F }, Supports(engine, Shortcut));
        // VMware adds credentials, ping, network scan, the parent hypervisor host and both
        // repositories, but no embedded view or no-credential logon.
        Assert.Equal(new[] { F, T, T, F, F, F, T, T, F, F, T, T, F, F, T, T, T, T, F, F, F }, Supports(engine, VMware));
        // new bool[21] is all false: a Hub secure note supports none of the 21.
        Assert.Equal(new bool[21], Supports(engine, HubSecureNote));

        var rdp = Entry(RemoteDesktop, "srv.lan");
        var vnc = Entry(VNC, "desk.lan");
        var ssh = Entry(SSHShell, "ssh.lan");
        // The list answer is true for RDP and VNC together but false once the SSH shell joins, so
        // one entry lacking support makes the whole set false.
        Assert.True(SupportNoCredentialLogon(engine, new[] { rdp, vnc }));
        Assert.False(SupportNoCredentialLogon(engine, new[] { rdp, ssh, vnc }));
    }

    [Fact]
    public void EntryDependentSupport()
    {
        var engine = Engine();
        var rdp = Entry(RemoteDesktop, "srv.lan");
        var document = Entry(Document);
        var credential = Credential("u", "p");

        // An entry from an external repository cannot open externally even though its kind can.
        rdp.IsExternalRepository = true;
        Assert.False(SupportExternal(engine, rdp));
        Assert.True(SupportEmbedded(engine, document));
        Assert.False(SupportExternal(engine, document));
        // A document opens externally only once it names a file.
        document.Document.FileName = "manual.pdf";
        Assert.True(SupportExternal(engine, document));

        Assert.True(SupportAttachedDocument(document));
        Assert.False(SupportAttachedDocument(credential));
        // A credential entry supports an attached document only with the DVLS document type;
        // switching to the connection string type makes SupportConnectionString true.
        credential.Credentials.CredentialType = CredentialResolverConnectionType.DVLSDocumentCredential;
        Assert.True(SupportAttachedDocument(credential));
        credential.Credentials.CredentialType = CredentialResolverConnectionType.CredentialConnectionString;
        Assert.True(SupportConnectionString(engine, credential));
        Assert.True(SupportConnectionString(engine, Entry(Database)));

        Assert.True(SupportForceLogOff(engine, Entry(RemoteDesktop)));
        // An SSH shell can link an OpenVPN VPN, while a VPN entry cannot link one itself.
        Assert.True(SupportLinkableVPN(engine, Entry(SSHShell), VPNApplication.OpenVPN));
        Assert.False(SupportLinkableVPN(engine, Entry(VPN)));

        // For VNC, session recording depends on the subtype string: TightVNC yes, UltraVNC no.
        Assert.True(SupportSessionRecording(engine, VNC, "TightVNC"));
        Assert.False(SupportSessionRecording(engine, VNC, "UltraVNC"));
        Assert.Equal(ConnectionLogCloseMode.LogOff, SupportLogCloseEmbedded(engine, RemoteDesktop, null));
        // Citrix gives no log close mode while Remote Desktop logs off.
        Assert.Equal(ConnectionLogCloseMode.None, SupportLogCloseEmbedded(engine, Citrix, null));
        Assert.Equal(RemoteDesktop, CreateConnectionOverride(engine, RemoteDesktop, null).ConnectionType);
        // The override for a command line has a null ConnectionType, while Remote Desktop's keeps
        // its kind.
        Assert.Null(CreateConnectionOverride(engine, CommandLine, null).ConnectionType);
    }

    [Fact]
    public void AdvancedPowerShellSettings()
    {
        var engine = Engine();
        Assert.False(SupportsAdvancedPowershellSettings(engine, Entry(RemoteDesktop)));
        // The data source's PAM flag enables the advanced PowerShell settings for Remote Desktop
        // but not for groups.
        engine.DataSource.Pam.IsAdvancedPowerShellSettingsSupported = true;
        Assert.True(SupportsAdvancedPowershellSettings(engine, Entry(RemoteDesktop)));
        Assert.False(SupportsAdvancedPowershellSettings(engine, Entry(Group)));
    }

    [Fact]
    public void DefaultActionsAndBrowserExtensionModesComeFromTheOptions()
    {
        using var folder = new ConfigFolder();
        var rdp = Entry(RemoteDesktop);

        // With default options a session opens embedded and a VPN opens externally.
        Assert.Equal(OpenConnectionMode.Embedded, GetDefaultAction(rdp));
        Assert.Equal(OpenConnectionMode.External, GetDefaultVPNAction(rdp));
        OptionManager.Options.DefaultSessionAction = DefaultEntryAction.Window;
        OptionManager.Options.DefaultVPNAction = DefaultEntryAction.Tab;
        Assert.Equal(OpenConnectionMode.Window, GetDefaultAction(rdp));
        Assert.Equal(OpenConnectionMode.Tab, GetDefaultVPNAction(rdp));
        OptionManager.Options.DefaultSessionAction = DefaultEntryAction.Preview;
        // Preview has no open mode counterpart and maps to Undefined.
        Assert.Equal(OpenConnectionMode.Undefined, GetDefaultAction(rdp));

        var engine = Engine();
        var web = new WebConnection();
        var dataEntry = new DataEntryConnection { WebBrowserExtensionMode = WebBrowserExtensionMode.Default };

        // A web entry follows the Disabled default until its own extension flag is on, which then
        // gives InternalBrowser.
        OptionManager.Options.DefaultWebBrowserExtensionMode = WebBrowserExtensionMode.Disabled;
        Assert.Equal(WebBrowserExtensionMode.Disabled, GetWebBrowserExtensionMode(engine, web));
        web.EnableWebBrowserExtension = true;
        Assert.Equal(WebBrowserExtensionMode.InternalBrowser, GetWebBrowserExtensionMode(engine, web));

        OptionManager.Options.DefaultWebBrowserExtensionMode = WebBrowserExtensionMode.InternalBrowser;
        // A data entry set to Default gives Disabled even when the option default is
        // InternalBrowser, and only its own web flag turns InternalBrowser on.
        Assert.Equal(WebBrowserExtensionMode.Disabled, GetWebBrowserExtensionMode(engine, dataEntry));
        dataEntry.WebEnableWebBrowserExtension = true;
        Assert.Equal(WebBrowserExtensionMode.InternalBrowser, GetWebBrowserExtensionMode(engine, dataEntry));
    }
}
