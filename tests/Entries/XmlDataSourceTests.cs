/*
 * Round-trips an XML data source file through BaseConnectionDataSource. It checks the host, port,
 * URL and credential answers the engine gives for the loaded entries. Each test works inside a
 * ConfigFolder disposed at the end. Load sets the file name and reads the file, and a
 * ConnectionEngine then wraps the result. One test edits entries, saves, reloads into a new data
 * source and reads the changes through the first engine. Another shows that a missing file loads
 * as empty and that SaveConnection creates it, folder included.
 */
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.DataSources;
using Xunit;
using static Daldevel.RemoteDesktopManager.Managers.ConnectionTypeManager;
using static Daldevel.RemoteDesktopManager.ConnectionType;
using static Daldevel.Tests.Entries.EntryData;

namespace Daldevel.Tests.Entries;

public class XmlDataSourceTests
{
    /// <summary>
    /// Six entries, indexed 0 to 5 by the tests in this order. Only the RDP entry and the
    /// credential carry IDs, and the RDP entry points to the credential through
    /// CredentialConnectionID. The group has a URL and a user name of its own.
    /// </summary>
    private const string Entries = """
        <DataSource>
          <Connections>
            <Connection><ID>11111111-0000-0000-0000-000000000001</ID><ConnectionType>RemoteDesktop</ConnectionType>
              <Url>srv.lan</Url><CredentialConnectionID>11111111-0000-0000-0000-000000000006</CredentialConnectionID></Connection>
            <Connection><ConnectionType>VNC</ConnectionType><ConnectionSubType>UltraVNC</ConnectionSubType>
              <Url>desk.lan</Url><HostPort>5901</HostPort></Connection>
            <Connection><ConnectionType>SSHShell</ConnectionType><Url>ssh.lan</Url>
              <Terminal><PortForwards><PortForward><SourcePort>8080</SourcePort></PortForward></PortForwards></Terminal></Connection>
            <Connection><ConnectionType>WebBrowser</ConnectionType><Url>https://intranet.lan:8443/app</Url></Connection>
            <Connection><ConnectionType>Group</ConnectionType><Group>Servers</Group><Url>gateway.lan</Url><UserName>groupuser</UserName></Connection>
            <Connection><ID>11111111-0000-0000-0000-000000000006</ID><ConnectionType>Credential</ConnectionType>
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

        // The RDP entry sets no port, so 3389 is used and appears in the rdp URL; the VNC entry
        // keeps 5901 from HostPort.
        Assert.Equal(("srv.lan", 3389, "rdp://srv.lan:3389"), (GetHost(engine, rdp), GetHostPort(engine, rdp), GetUrl(engine, rdp)));
        Assert.Equal(("desk.lan", 5901, "vnc://desk.lan:5901"), (GetHost(engine, vnc), GetHostPort(engine, vnc), GetUrl(engine, vnc)));
        // SSH falls back to 22, and GetDynamicPort gives the SourcePort of the single port
        // forward, 8080.
        Assert.Equal(("ssh.lan", 22, 8080), (GetHost(engine, ssh), GetHostPort(engine, ssh), GetDynamicPort(ssh)));
        // For a web entry, host and port are taken from the URL itself: intranet.lan and 8443.
        Assert.Equal(("intranet.lan", 8443, "https://intranet.lan:8443/app"), (GetHost(engine, web), GetHostPort(engine, web), GetUrl(engine, web)));
        Assert.Equal(("gateway.lan", "groupuser"), (GetHost(engine, group), GetHostUserName(engine, group)));
        Assert.Equal(("admin", "secret"), (GetHostUserName(engine, credential), GetHostPassword(engine, credential)));

        // The RDP entry's credentials come from the linked credential entry: admin, corp and
        // secret.
        var info = GetHostCredentialInfo(engine, rdp, null, CredentialRepositoryDestination.None);
        Assert.Equal(("admin", "corp", "secret"), (info.UserName, info.Domain, info.Password));

        var unknown = Entry(HubSecureNote, "note.lan");
        // A hub note gives no host answers even with a URL set: empty host and URL, port -1,
        // default port 0 and no ping.
        Assert.Equal((string.Empty, -1, string.Empty, 0, false), (GetHost(engine, unknown), GetHostPort(engine, unknown),
            GetUrl(engine, unknown), GetDefaultPort(engine, unknown), SupportPing(engine, unknown.ConnectionType, null)));
    }

    [Fact]
    public void SettingHostAndPortThenSavingChangesTheFile()
    {
        using var folder = new ConfigFolder();
        var fileName = Path.Combine(folder.Path, "entries.xml");
        File.WriteAllText(fileName, Entries);
        var dataSource = Load(fileName);
        var engine = new ConnectionEngine(dataSource);

        SetHost(engine, dataSource.Connections[0], "other.lan");
        SetHostPort(engine, dataSource.Connections[0], 3390);
        // Host and port are split from one string and written into the web URL, keeping its scheme
        // and /app path.
        SetHostWithPort(engine, dataSource.Connections[3], "portal.lan:9443");
        dataSource.Save();

        var reloaded = Load(fileName);
        Assert.Equal(6, reloaded.Connections.Length);
        // The engine wraps the first data source, yet it reads the entries of the reloaded one.
        Assert.Equal("other.lan:3390", GetHostWithPort(engine, reloaded.Connections[0]));
        Assert.Equal("https://portal.lan:9443/app", GetUrl(engine, reloaded.Connections[3]));
        // The credential's password reads back after the save and reload.
        Assert.Equal("secret", reloaded.Connections[5].Credentials.Password);
    }

    [Fact]
    public void AFileNotThereYetHoldsNoEntriesAndSavingCreatesIt()
    {
        using var folder = new ConfigFolder();
        // The new folder does not exist yet, so saving has to create it.
        var fileName = Path.Combine(folder.Path, "new", "entries.xml");
        var dataSource = Load(fileName);
        Assert.Empty(dataSource.Connections);

        dataSource.SaveConnection(Entry(SSHShell, "ssh.lan"));
        // SaveConnection alone writes the file, so a fresh Load sees the single SSH entry.
        Assert.Equal(SSHShell, Assert.Single(Load(fileName).Connections).ConnectionType);
    }
}
