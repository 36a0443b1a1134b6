using Daldevel.RemoteDesktopManager;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;
using Xunit;

namespace Daldevel.Tests.Entries;

public class RegistryTests
{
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
        var descriptors = ConnectionTypeManager.Descriptors;
        var connectors = ConnectionTypeManager.Connectors;

        Assert.True(descriptors.Length >= 97);
        Assert.Equal(descriptors.Length - 1, connectors.Length);
        Assert.All(connectors, c => Assert.Contains(c.Descriptor, descriptors));
        Assert.DoesNotContain(connectors, c => c.Descriptor.ConnectionType == ConnectionType.TemplateGroup);
        Assert.Contains(InstallationPathManager.GlobalInstallationPaths, p => p.Path.EndsWith(".app"));
        Assert.NotSame(descriptors, ConnectionTypeManager.Descriptors);
    }

    [Fact]
    public void FindMatchesTypeAndSubtypeAndKeepsOneBoundCopyPerEngine()
    {
        var engine = EntryData.Engine();
        var other = EntryData.Engine();

        var ultra = ConnectionTypeManager.Find(engine, ConnectionType.VNC, "ultravnc");
        Assert.IsType<VNCConnectionTypeDescriptor>(ultra);
        Assert.Same(ultra, ConnectionTypeManager.Find(engine, EntryData.Entry(ConnectionType.VNC, subType: "ultravnc")));
        Assert.Same(engine, ((ConnectionTypeCoreDescriptor)ultra).Engine);
        Assert.NotSame(ultra, ConnectionTypeManager.Find(other, ConnectionType.VNC, "ultravnc"));
        Assert.DoesNotContain(ultra, ConnectionTypeManager.Descriptors);
        Assert.Null(ConnectionTypeManager.Find(engine, ConnectionType.VNC, "NoSuchViewer"));

        Assert.IsType<CyberArkPSMProxyConnectionTypeDescriptor>(ConnectionTypeManager.Find(engine, ConnectionType.CyberArkPSM, "Proxy"));
        Assert.IsType<CyberArkPSMConnectionTypeDescriptor>(ConnectionTypeManager.Find(engine, ConnectionType.CyberArkPSM, null));
        Assert.IsType<CredentialTypeDescriptor>(ConnectionTypeManager.Find(engine, ConnectionType.Credentials, "AnySubType"));
        Assert.Null(ConnectionTypeManager.Find(engine, null));
        Assert.Null(ConnectionTypeManager.Find(engine, ConnectionType.HubSecureNote, null));

        var connector = ConnectionTypeManager.FindConnector(engine, ConnectionType.RemoteDesktop, null);
        Assert.IsType<RDPConnectionConnectorDescriptor>(connector);
        Assert.Same(engine, connector.Engine);
        Assert.Same(connector, ConnectionTypeManager.FindConnector(engine, ConnectionType.RemoteDesktop, string.Empty));
        Assert.DoesNotContain(connector, ConnectionTypeManager.Connectors);
        Assert.Null(ConnectionTypeManager.FindConnector(engine, ConnectionType.TemplateGroup, null));
    }

    [Fact]
    public void AnEngineGivenNoneIsTheCurrentOne()
    {
        var engine = EntryData.Engine();
        EngineCurrencyManager.DataSourceEngine = engine;
        try
        {
            Assert.Same(engine, ((ConnectionTypeCoreDescriptor)ConnectionTypeManager.Find(null, ConnectionType.SSHShell, null)).Engine);
            Assert.Equal(22, ConnectionTypeManager.GetDefaultPort((IConnectionEngine)null, EntryData.Entry(ConnectionType.SSHShell)));
        }
        finally
        {
            EngineCurrencyManager.DataSourceEngine = null;
        }

        Assert.Throws<InvalidOperationException>(() => ConnectionTypeManager.Find(null, ConnectionType.SSHShell, null));
    }

    [Fact]
    public void CompositeKindsAreNamedByTheirOwnManagers()
    {
        var engine = EntryData.Engine();
        var group = EntryData.Entry(ConnectionType.Group);
        group.GroupDetails.GroupType = GroupConnectionType.Database;
        var dataEntry = EntryData.Entry(ConnectionType.DataEntry);
        var credential = EntryData.Credential("u", "p");
        credential.Credentials.CredentialType = CredentialResolverConnectionType.PrivateKey;
        var pam = EntryData.Entry(ConnectionType.PamSecret);
        var sync = EntryData.Entry(ConnectionType.Synchronizer);

        Assert.Equal("Folder (Database)", ConnectionTypeManager.GetTypeName(engine, group));
        Assert.Equal("Credential (PrivateKey)", ConnectionTypeManager.GetTypeName(engine, credential));
        Assert.Null(ConnectionTypeManager.GetDescriptor(engine, dataEntry));
        dataEntry.DataEntry.ConnectionTypeInfos = new[] { new DataEntryConnectionTypeInfo { DataEntryConnectionType = DataEntryConnectionType.Web, SubConnectionType = "Bank" } };
        Assert.Equal("Data entry (Web, Bank)", ConnectionTypeManager.GetTypeName(engine, dataEntry));
        Assert.Equal("PAM account", ConnectionTypeManager.GetTypeName(engine, pam));
        pam.PAM.CredentialType = "Domain";
        Assert.Equal("PAM account (Domain)", ConnectionTypeManager.GetTypeName(engine, pam));
        Assert.Equal("Synchronizer", ConnectionTypeManager.GetTypeName(engine, sync));
        Assert.Equal("Remote Desktop (RDP)", ConnectionTypeManager.GetTypeName(engine, EntryData.Entry(ConnectionType.RemoteDesktop)));
        Assert.Equal(string.Empty, ConnectionTypeManager.GetTypeName(engine, null));
    }

    [Fact]
    public void TypeIDsCategoriesRootsAndDefaults()
    {
        var engine = EntryData.Engine();

        Assert.Equal("VNCUltraVNC", ConnectionTypeManager.GetTypeID(EntryData.Entry(ConnectionType.VNC, subType: "UltraVNC")));
        Assert.Equal("RemoteDesktop", ConnectionTypeManager.GetTypeID(ConnectionType.RemoteDesktop, null));
        Assert.Null(ConnectionTypeManager.GetTypeID(null));
        Assert.Equal(ConnectionCategory.Terminal, ConnectionTypeManager.GetConnectionCategory(engine, ConnectionType.SSHShell, null));
        Assert.Equal(ConnectionCategory.Unknown, ConnectionTypeManager.GetConnectionCategory(engine, ConnectionType.HubSSHKey, null));
        Assert.Equal(ConnectionRootType.Credentials, ConnectionTypeManager.GetConnectionRootType(EntryData.Entry(ConnectionType.Credential)));
        Assert.Equal(ConnectionRootType.Tools, ConnectionTypeManager.GetConnectionRootType(EntryData.Entry(ConnectionType.SessionTools)));
        Assert.Equal(ConnectionRootType.Connections, ConnectionTypeManager.GetConnectionRootType(null));
        Assert.Equal("Windows", ConnectionTypeManager.GetDefaultOS(engine, ConnectionType.RemoteDesktop, null));
        Assert.Equal(string.Empty, ConnectionTypeManager.GetDefaultOS(engine, ConnectionType.HubSSHKey, null));
        Assert.Equal(23, ConnectionTypeManager.GetDefaultPort(engine, EntryData.Entry(ConnectionType.Telnet)));
        Assert.Equal(80, ConnectionTypeManager.GetDefaultPort(engine, EntryData.Entry(ConnectionType.WebBrowser, "http://site.local")));
        Assert.Equal(0, ConnectionTypeManager.GetDefaultPort(engine, (Connection)null));
    }

    [Fact]
    public void SupportedKindsOnThisHost()
    {
        var engine = EntryData.Engine();
        var vpn = EntryData.Entry(ConnectionType.PersonalVPN);
        var dataEntry = EntryData.Entry(ConnectionType.DataEntry);
        var document = EntryData.Entry(ConnectionType.Document);

        Assert.True(ConnectionTypeManager.IsSupported(engine, EntryData.Entry(ConnectionType.RemoteDesktop)));
        Assert.False(ConnectionTypeManager.IsSupported(engine, EntryData.Entry(ConnectionType.HyperVConsole)));
        Assert.False(ConnectionTypeManager.IsSupported(engine, ConnectionType.Dameware, null));
        Assert.True(ConnectionTypeManager.IsSupported(engine, EntryData.Entry(ConnectionType.DaldevelPasswordHub)));
        Assert.False(ConnectionTypeManager.IsSupported(engine, EntryData.Entry(ConnectionType.HubSecureNote)));
        Assert.False(ConnectionTypeManager.IsSupported(engine, vpn));
        vpn.VPN.Application = VPNApplication.WireGuard;
        Assert.True(ConnectionTypeManager.IsSupported(engine, vpn));
        Assert.False(ConnectionTypeManager.IsSupported(engine, dataEntry));
        dataEntry.DataEntry.ConnectionTypeInfos = new[] { new DataEntryConnectionTypeInfo { DataEntryConnectionType = DataEntryConnectionType.PasswordOneTime } };
        Assert.True(ConnectionTypeManager.IsSupported(engine, dataEntry));
        Assert.True(ConnectionTypeManager.IsSupported(engine, document));
        document.Document.DocumentType = (DocumentType)99;
        Assert.False(ConnectionTypeManager.IsSupported(engine, document));
        var credential = EntryData.Credential("u", "p");
        credential.Credentials.CredentialType = CredentialResolverConnectionType.DataSourceSecurity;
        Assert.False(ConnectionTypeManager.IsSupported(engine, credential));
        Assert.False(ConnectionTypeManager.IsSupported(engine, null));
        Assert.True(ConnectionTypeManager.IsPlatformSupported(ConnectionType.HyperVConsole, null));
    }

    [Fact]
    public void AnAddOnRegistersAKindOfItsOwn()
    {
        var engine = EntryData.Engine();
        var addOn = new PrinterAddOn();

        Assert.Null(ConnectionTypeManager.RegisterAddOn(new PrinterAddOn { AddOnID = Guid.Empty }, true));
        Assert.Null(ConnectionTypeManager.RegisterAddOn(null, true));
        var descriptor = ConnectionTypeManager.RegisterAddOn(addOn, true);

        Assert.True(descriptor.IsAddOn);
        Assert.Same(descriptor, ConnectionTypeManager.Find(engine, ConnectionType.AddOn, addOn.AddOnID.ToString()));
        Assert.Same(descriptor, ConnectionTypeManager.Find(EntryData.Engine(), ConnectionType.AddOn, addOn.AddOnID.ToString()));
        var printer = EntryData.Entry(ConnectionType.AddOn, "printer.local", subType: addOn.AddOnID.ToString());
        Assert.Equal("printer.local:9100", ConnectionTypeManager.GetHostWithPort(engine, printer));
        Assert.True(ConnectionTypeManager.SupportEmbedded(engine, printer));
        Assert.NotNull(ConnectionTypeManager.FindConnector(engine, ConnectionType.AddOn, addOn.AddOnID.ToString()));
    }
}
