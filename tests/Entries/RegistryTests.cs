/*
 * Checks the connection type registry reached through ConnectionTypeManager's static members. It
 * covers the lists of descriptors and connectors, lookup by type and subtype, and how descriptors
 * are bound to an engine. It also checks the names, IDs, categories, ports and support answers the
 * registry gives for entries. Most tests build their own engine with EntryData.Engine. One test
 * sets the shared static EngineCurrencyManager.DataSourceEngine and clears it in a finally block,
 * so other tests see no current engine. The last test registers a kind of its own through a
 * private ISessionAddOn stub.
 */
using Daldevel.RemoteDesktopManager;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;
using Xunit;
using static Daldevel.RemoteDesktopManager.Managers.ConnectionTypeManager;
using static Daldevel.RemoteDesktopManager.ConnectionType;
using static Daldevel.Tests.Entries.EntryData;

namespace Daldevel.Tests.Entries;

public class RegistryTests
{
    /// <summary>
    /// AddOnID is init-settable so a test can build an instance with Guid.Empty, while a default
    /// instance gets a fresh Guid; DefaultPort 9100 is what GetHostWithPort appends in the add-on
    /// test.
    /// </summary>
    private sealed class PrinterAddOn : ISessionAddOn
    {
        public Guid AddOnID { get; init; } = Guid.NewGuid();
        public string Name => "Printer console";
        public int DefaultPort => 9100;
        public bool SupportEmbedded => true;
    }

    [Fact]
    public void EveryKindIsRegisteredWithItsConnector()
    {
        var descriptors = Descriptors;
        var connectors = Connectors;

        // Only a lower bound on descriptors; the connector list is exactly one shorter, and the
        // checks below show that TemplateGroup is the kind without a connector.
        Assert.True(descriptors.Length >= 97);
        Assert.Equal(descriptors.Length - 1, connectors.Length);
        Assert.All(connectors, c => Assert.Contains(c.Descriptor, descriptors));
        Assert.DoesNotContain(connectors, c => c.Descriptor.ConnectionType == TemplateGroup);
        Assert.Contains(InstallationPathManager.GlobalInstallationPaths, p => p.Path.EndsWith(".app"));
    }

    [Fact]
    public void FindMatchesTypeAndSubtypeAndKeepsOneBoundCopyPerEngine()
    {
        var engine = Engine();
        var other = Engine();

        // The subtype is given in lower case here, and the matched descriptor is the VNC subclass.
        var ultra = Find(engine, VNC, "ultravnc");
        Assert.IsType<VNCConnectionTypeDescriptor>(ultra);
        // Find returns the copy bound to this engine, and it returns the same object when asked
        // through an entry of the same type and subtype; a second engine gets a copy of its own.
        Assert.Same(ultra, Find(engine, Entry(VNC, subType: "ultravnc")));
        Assert.Same(engine, ((ConnectionTypeCoreDescriptor)ultra).Engine);
        Assert.NotSame(ultra, Find(other, VNC, "ultravnc"));
        // An unknown subtype gives null rather than the plain VNC descriptor.
        Assert.Null(Find(engine, VNC, "NoSuchViewer"));

        // For CyberArkPSM the subtype picks a subclass, while any Credentials subtype maps to the
        // credential descriptor.
        Assert.IsType<CyberArkPSMProxyConnectionTypeDescriptor>(Find(engine, CyberArkPSM, "Proxy"));
        Assert.IsType<CredentialTypeDescriptor>(Find(engine, Credentials, "AnySubType"));
        Assert.Null(Find(engine, null));

        var connector = FindConnector(engine, RemoteDesktop, null);
        Assert.IsType<RDPConnectionConnectorDescriptor>(connector);
        Assert.Same(engine, connector.Engine);
        // A null subtype and an empty subtype select the same bound connector instance.
        Assert.Same(connector, FindConnector(engine, RemoteDesktop, string.Empty));
        Assert.Null(FindConnector(engine, TemplateGroup, null));
    }

    [Fact]
    public void AnEngineGivenNoneIsTheCurrentOne()
    {
        var engine = Engine();
        // DataSourceEngine is static, so it is reset in finally; a failed assert then cannot leave
        // a current engine behind for other tests.
        EngineCurrencyManager.DataSourceEngine = engine;
        try
        {
            Assert.Same(engine, ((ConnectionTypeCoreDescriptor)Find(null, SSHShell, null)).Engine);
            // The null engine is cast to pick the IConnectionEngine overload, and the current
            // engine then answers with SSH's port, 22.
            Assert.Equal(22, GetDefaultPort((IConnectionEngine)null, Entry(SSHShell)));
        }
        finally
        {
            EngineCurrencyManager.DataSourceEngine = null;
        }

        // With no current engine set, a null engine makes Find throw.
        Assert.Throws<InvalidOperationException>(() => Find(null, SSHShell, null));
    }

    [Fact]
    public void CompositeKindsAreNamedByTheirOwnManagers()
    {
        var engine = Engine();
        var group = Entry(Group);
        group.GroupDetails.GroupType = GroupConnectionType.Database;
        var dataEntry = Entry(DataEntry);
        var pam = Entry(PamSecret);
        pam.PAM.CredentialType = "Domain";
        var sync = Entry(Synchronizer);

        // A folder's name adds its GroupType in parentheses, so Database gives Folder (Database).
        Assert.Equal("Folder (Database)", GetTypeName(engine, group));
        // A data entry with no ConnectionTypeInfos has no descriptor. Once it has one, its name
        // lists the data entry type and then the subtype.
        Assert.Null(GetDescriptor(engine, dataEntry));
        dataEntry.DataEntry.ConnectionTypeInfos = new[] { new DataEntryConnectionTypeInfo { DataEntryConnectionType = DataEntryConnectionType.Web, SubConnectionType = "Bank" } };
        Assert.Equal("Data entry (Web, Bank)", GetTypeName(engine, dataEntry));
        Assert.Equal("PAM account (Domain)", GetTypeName(engine, pam));
        Assert.Equal("Synchronizer", GetTypeName(engine, sync));
        // A null entry gives an empty name, not null.
        Assert.Equal(string.Empty, GetTypeName(engine, null));
    }

    [Fact]
    public void TypeIDsCategoriesRootsAndDefaults()
    {
        var engine = Engine();

        // Type name and subtype are joined with no separator, so VNC with UltraVNC gives
        // VNCUltraVNC.
        Assert.Equal("VNCUltraVNC", GetTypeID(Entry(VNC, subType: "UltraVNC")));
        Assert.Equal(ConnectionCategory.Terminal, GetConnectionCategory(engine, SSHShell, null));
        Assert.Equal(ConnectionRootType.Credentials, GetConnectionRootType(Entry(ConnectionType.Credential)));
        Assert.Equal("Windows", GetDefaultOS(engine, RemoteDesktop, null));
        Assert.Equal(23, GetDefaultPort(engine, Entry(Telnet)));
        // The web entry sets no port, and the answer for its http URL is 80.
        Assert.Equal(80, GetDefaultPort(engine, Entry(WebBrowser, "http://site.lan")));
    }

    [Fact]
    public void SupportedKindsOnThisHost()
    {
        var engine = Engine();
        var vpn = Entry(PersonalVPN);
        var dataEntry = Entry(DataEntry);

        Assert.True(IsSupported(engine, Entry(RemoteDesktop)));
        // Hyper-V console is unsupported for the entry here, yet IsPlatformSupported below answers
        // true for the same kind, so the two checks are not the same test.
        Assert.False(IsSupported(engine, Entry(HyperVConsole)));
        Assert.True(IsSupported(engine, Entry(DaldevelPasswordHub)));
        Assert.False(IsSupported(engine, Entry(HubSecureNote)));
        Assert.False(IsSupported(engine, vpn));
        // The VPN entry becomes supported once its Application is WireGuard, and the data entry
        // once it holds a one-time password info.
        vpn.VPN.Application = VPNApplication.WireGuard;
        Assert.True(IsSupported(engine, vpn));
        Assert.False(IsSupported(engine, dataEntry));
        dataEntry.DataEntry.ConnectionTypeInfos = new[] { new DataEntryConnectionTypeInfo { DataEntryConnectionType = DataEntryConnectionType.PasswordOneTime } };
        Assert.True(IsSupported(engine, dataEntry));
        Assert.False(IsSupported(engine, null));
        Assert.True(IsPlatformSupported(HyperVConsole, null));
    }

    [Fact]
    public void AnAddOnRegistersAKindOfItsOwn()
    {
        var engine = Engine();
        var addOn = new PrinterAddOn();

        // An add-on whose AddOnID is Guid.Empty is not registered and gives null.
        Assert.Null(RegisterAddOn(new PrinterAddOn { AddOnID = Guid.Empty }, true));
        var descriptor = RegisterAddOn(addOn, true);

        Assert.True(descriptor.IsAddOn);
        // The subtype of an add-on kind is its ID as a string. Unlike built-in kinds, its
        // descriptor is the same object for a fresh engine too.
        Assert.Same(descriptor, Find(engine, AddOn, addOn.AddOnID.ToString()));
        Assert.Same(descriptor, Find(Engine(), AddOn, addOn.AddOnID.ToString()));
        var printer = Entry(AddOn, "printer.lan", subType: addOn.AddOnID.ToString());
        // The entry sets no port, so the add-on's DefaultPort 9100 is appended to the host.
        Assert.Equal("printer.lan:9100", GetHostWithPort(engine, printer));
    }
}
