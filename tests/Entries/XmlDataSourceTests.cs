using Daldevel.RemoteDesktopManager;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.DataSources;
using Daldevel.RemoteDesktopManager.Managers;
using Xunit;

namespace Daldevel.Tests.Entries;

public class XmlDataSourceTests
{
    private const string Entries = """
        <DataSource>
          <Connections>
            <Connection><ID>11111111-0000-0000-0000-000000000001</ID><Name>Server</Name><ConnectionType>RemoteDesktop</ConnectionType>
              <Url>server.local</Url><CredentialConnectionID>11111111-0000-0000-0000-000000000006</CredentialConnectionID></Connection>
            <Connection><ID>11111111-0000-0000-0000-000000000002</ID><ConnectionType>VNC</ConnectionType><ConnectionSubType>UltraVNC</ConnectionSubType>
              <Url>desk.local</Url><HostPort>5901</HostPort></Connection>
            <Connection><ID>11111111-0000-0000-0000-000000000003</ID><ConnectionType>SSHShell</ConnectionType><Url>shell.local</Url>
              <Terminal><PortForwards><PortForward><SourcePort>8080</SourcePort><Destination>web.local</Destination><DestinationPort>80</DestinationPort></PortForward></PortForwards></Terminal></Connection>
            <Connection><ID>11111111-0000-0000-0000-000000000004</ID><ConnectionType>WebBrowser</ConnectionType><Url>https://intranet.local:8443/app</Url></Connection>
            <Connection><ID>11111111-0000-0000-0000-000000000005</ID><ConnectionType>Group</ConnectionType><Group>Servers</Group><Url>gateway.local</Url><UserName>groupuser</UserName></Connection>
            <Connection><ID>11111111-0000-0000-0000-000000000006</ID><Name>Admin</Name><ConnectionType>Credential</ConnectionType>
              <Credentials><UserName>admin</UserName><Domain>corp</Domain><Password>secret</Password></Credentials></Connection>
          </Connections>
        </DataSource>
        """;

    private static BaseConnectionDataSource Load(string fileName)
    {
        var dataSource = new BaseConnectionDataSource { DataSourceType = DataSourceType.Xml, FileName = fileName };
        dataSource.Load();
        return dataSource;
    }

    [Fact]
    public void EntriesOfALocalFileAnswerByTheirType()
    {
        using var folder = new ConfigFolder();
        var fileName = Path.Combine(folder.Path, "entries.xml");
        File.WriteAllText(fileName, Entries);
        var dataSource = Load(fileName);
        var engine = new ConnectionEngine(dataSource);
        var (rdp, vnc, ssh, web, group, credential) = (dataSource.Connections[0], dataSource.Connections[1], dataSource.Connections[2], dataSource.Connections[3], dataSource.Connections[4], dataSource.Connections[5]);

        Assert.Equal(("server.local", 3389, "rdp://server.local:3389"), (ConnectionTypeManager.GetHost(engine, rdp), ConnectionTypeManager.GetHostPort(engine, rdp), ConnectionTypeManager.GetUrl(engine, rdp)));
        Assert.Equal(("desk.local", 5901, "vnc://desk.local:5901"), (ConnectionTypeManager.GetHost(engine, vnc), ConnectionTypeManager.GetHostPort(engine, vnc), ConnectionTypeManager.GetUrl(engine, vnc)));
        Assert.Equal(("shell.local", 22, 8080), (ConnectionTypeManager.GetHost(engine, ssh), ConnectionTypeManager.GetHostPort(engine, ssh), ConnectionTypeManager.GetDynamicPort(ssh)));
        Assert.Equal(("intranet.local", 8443, "https://intranet.local:8443/app"), (ConnectionTypeManager.GetHost(engine, web), ConnectionTypeManager.GetHostPort(engine, web), ConnectionTypeManager.GetUrl(engine, web)));
        Assert.Equal(("gateway.local", "groupuser"), (ConnectionTypeManager.GetHost(engine, group), ConnectionTypeManager.GetHostUserName(engine, group)));
        Assert.Equal(("admin", "secret"), (ConnectionTypeManager.GetHostUserName(engine, credential), ConnectionTypeManager.GetHostPassword(engine, credential)));

        var info = ConnectionTypeManager.GetHostCredentialInfo(engine, rdp, null, CredentialRepositoryDestination.None);
        Assert.Equal(("admin", "corp", "secret"), (info.UserName, info.Domain, info.Password));

        var unknown = EntryData.Entry(ConnectionType.HubSecureNote, "note.local");
        Assert.Equal((string.Empty, -1, string.Empty, 0, false), (ConnectionTypeManager.GetHost(engine, unknown), ConnectionTypeManager.GetHostPort(engine, unknown),
            ConnectionTypeManager.GetUrl(engine, unknown), ConnectionTypeManager.GetDefaultPort(engine, unknown), ConnectionTypeManager.SupportPing(engine, unknown.ConnectionType, null)));
    }

    [Fact]
    public void SettingHostAndPortThenSavingChangesTheFile()
    {
        using var folder = new ConfigFolder();
        var fileName = Path.Combine(folder.Path, "entries.xml");
        File.WriteAllText(fileName, Entries);
        var dataSource = Load(fileName);
        var engine = new ConnectionEngine(dataSource);

        ConnectionTypeManager.SetHost(engine, dataSource.Connections[0], "other.local");
        ConnectionTypeManager.SetHostPort(engine, dataSource.Connections[0], 3390);
        ConnectionTypeManager.SetHostWithPort(engine, dataSource.Connections[3], "portal.local:9443");
        dataSource.Save();

        var reloaded = Load(fileName);
        Assert.Equal(6, reloaded.Connections.Length);
        Assert.Equal("other.local:3390", ConnectionTypeManager.GetHostWithPort(engine, reloaded.Connections[0]));
        Assert.Equal("https://portal.local:9443/app", ConnectionTypeManager.GetUrl(engine, reloaded.Connections[3]));
        Assert.Equal("secret", reloaded.Connections[5].Credentials.Password);
    }

    [Fact]
    public void AFileNotThereYetHoldsNoEntriesAndSavingCreatesIt()
    {
        using var folder = new ConfigFolder();
        var fileName = Path.Combine(folder.Path, "new", "entries.xml");
        var dataSource = Load(fileName);
        Assert.Empty(dataSource.Connections);

        dataSource.SaveConnection(EntryData.Entry(ConnectionType.SSHShell, "shell.local"));
        Assert.Equal(ConnectionType.SSHShell, Assert.Single(Load(fileName).Connections).ConnectionType);
    }
}
