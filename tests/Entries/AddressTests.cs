using Daldevel.RemoteDesktopManager;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;
using Xunit;

namespace Daldevel.Tests.Entries;

public class AddressTests
{
    [Fact]
    public void HostForms()
    {
        var engine = EntryData.Engine();
        var rdp = EntryData.Entry(ConnectionType.RemoteDesktop, "server.local");
        rdp.UserName = "admin";

        Assert.Equal("server.local", ConnectionTypeManager.GetHostFull(engine, rdp));
        Assert.Equal("server.local:3389", ConnectionTypeManager.GetHostWithPort(engine, rdp));
        Assert.Equal("admin@server.local", ConnectionTypeManager.GetHostExtended(engine, rdp));

        ConnectionTypeManager.SetHostFull(engine, rdp, "other.local:3390");
        Assert.Equal(("other.local", 3390), (rdp.Url, rdp.HostPort));
        Assert.Equal("other.local:3390", ConnectionTypeManager.GetHostFull(engine, rdp));
        ConnectionTypeManager.SetHostWithPort(engine, rdp, "plain.local");
        Assert.Equal(("plain.local", 0, 3389), (rdp.Url, rdp.HostPort, ConnectionTypeManager.GetHostPort(engine, rdp)));
        ConnectionTypeManager.SetHostWithPort(engine, rdp, "fe80::1");
        Assert.Equal(("fe80::1", 0), (rdp.Url, rdp.HostPort));

        Assert.Equal(0, ConnectionTypeManager.GetHostPort(engine, null));
        Assert.Equal(string.Empty, ConnectionTypeManager.GetHostFull(engine, EntryData.Entry(ConnectionType.HubSSHKey, "x")));
        Assert.Equal(string.Empty, ConnectionTypeManager.GetHost(engine, EntryData.Entry(ConnectionType.CommandLine, "not-a-host")));
    }

    [Fact]
    public void GroupsAndDataEntriesKeepTheirOwnHosts()
    {
        var engine = EntryData.Engine();
        var group = EntryData.Entry(ConnectionType.Group);
        var dataEntry = EntryData.Entry(ConnectionType.DataEntry);
        dataEntry.Name = "Bank";
        dataEntry.DataEntry.Host = "$NAME$.local";
        dataEntry.DataEntry.Port = 8443;
        dataEntry.DataEntry.UrlMain = "https://bank.local";

        ConnectionTypeManager.SetHostFull(engine, group, "gateway.local:8080");
        Assert.Equal("gateway.local:8080", ConnectionTypeManager.GetHostFull(engine, group));
        Assert.Equal("gateway.local", ConnectionTypeManager.GetHostExtended(engine, group));
        Assert.Equal("Bank.local", ConnectionTypeManager.GetHost(engine, dataEntry));
        Assert.Equal("Bank.local:8443", ConnectionTypeManager.GetHostWithPort(engine, dataEntry));
        Assert.Equal(8443, ConnectionTypeManager.GetHostPort(engine, dataEntry));
        Assert.Equal("https://bank.local", ConnectionTypeManager.GetUrl(engine, dataEntry));
    }

    [Fact]
    public void DynamicPortIsTheFirstForwardOfAnSshShell()
    {
        var ssh = EntryData.Entry(ConnectionType.SSHShell, "shell.local");
        Assert.Equal(-1, ConnectionTypeManager.GetDynamicPort(ssh));
        ssh.Terminal.PortForwards = new[] { new PortForward { SourcePort = 1080 }, new PortForward { SourcePort = 2080 } };
        Assert.Equal(1080, ConnectionTypeManager.GetDynamicPort(ssh));
        Assert.Equal(5901, ConnectionTypeManager.GetDynamicPort(EntryData.Entry(ConnectionType.VNC, "desk", 5901)));
        Assert.Equal(-1, ConnectionTypeManager.GetDynamicPort(null));
    }

    [Fact]
    public void AVariableHostIsResolvedOnACopy()
    {
        var engine = EntryData.Engine();
        var rdp = EntryData.Entry(ConnectionType.RemoteDesktop, "user@$NAME$.corp.local:3390");
        rdp.Name = "web01";
        rdp.HostSourceMode = HostSourceMode.Variable;

        Assert.Equal("web01.corp.local", ConnectionTypeManager.GetHostResolved(engine, rdp));
        Assert.Equal(("user@$NAME$.corp.local:3390", HostSourceMode.Variable), (rdp.Url, rdp.HostSourceMode));
        Assert.Equal("user@$NAME$.corp.local:3390", ConnectionTypeManager.GetHost(engine, rdp));
        Assert.Equal("user@web01.corp.local:3390", ConnectionTypeManager.GetHost(engine, rdp, true));
        Assert.Equal("plain.local", ConnectionTypeManager.GetHostResolved(engine, EntryData.Entry(ConnectionType.VNC, "plain.local")));
        Assert.Null(ConnectionTypeManager.GetHostResolved(engine, null));
    }

    [Fact]
    public void Urls()
    {
        var engine = EntryData.Engine();
        var web = EntryData.Entry(ConnectionType.WebBrowser, "https://intranet.local/app/start?x=1");
        var ssh = EntryData.Entry(ConnectionType.SSHShell);

        Assert.Equal("https://intranet.local", ConnectionTypeManager.GetHostUrlMain(engine, web));
        Assert.Equal(443, ConnectionTypeManager.GetHostPort(engine, web));
        ConnectionTypeManager.SetHostUrl(engine, web, "http://portal.local:8080/");
        Assert.Equal(("portal.local", 8080), (ConnectionTypeManager.GetHost(engine, web), ConnectionTypeManager.GetHostPort(engine, web)));
        ConnectionTypeManager.SetHost(engine, web, "renamed.local");
        Assert.Equal("http://renamed.local:8080/", ConnectionTypeManager.GetHostUrl(engine, web));

        ConnectionTypeManager.SetHostUrl(engine, ssh, "ssh://shell.local:2222");
        Assert.Equal("ssh://shell.local:2222", ConnectionTypeManager.GetHostUrl(engine, ssh));
        ConnectionTypeManager.SetHostUrl(engine, ssh, "shell2.local");
        Assert.Equal("ssh://shell2.local:22", ConnectionTypeManager.GetHostUrlMain(engine, ssh));
        Assert.Equal("10.0.0.5:5985", ConnectionTypeManager.GetHostUrl(engine, EntryData.Entry(ConnectionType.PowerShell, "10.0.0.5")));

        var shortcut = EntryData.Entry(ConnectionType.Shortcut, "/Users/me/report.pdf");
        Assert.Equal(("/Users/me/report.pdf", string.Empty), (ConnectionTypeManager.GetUrl(engine, shortcut), ConnectionTypeManager.GetHostUrl(engine, shortcut)));
        Assert.Equal(string.Empty, ConnectionTypeManager.GetHostUrlMain(engine, EntryData.Entry(ConnectionType.HubSSHKey)));
    }

    [Fact]
    public void DomainsConnectionStringsAndParameters()
    {
        var engine = EntryData.Engine();
        var rdp = EntryData.Entry(ConnectionType.RemoteDesktop, "server.local");
        var group = EntryData.Entry(ConnectionType.Group);
        var database = EntryData.Entry(ConnectionType.Database, "sql.local");
        var connectionString = new DataConnectionString { ConnectionString = "Server=sql.local" };

        ConnectionTypeManager.SetHostDomain(engine, rdp, "corp");
        ConnectionTypeManager.SetHostDomain(engine, group, "lab");
        Assert.Equal(("corp", "lab"), (ConnectionTypeManager.GetHostDomain(engine, rdp), ConnectionTypeManager.GetHostDomain(engine, group)));

        ConnectionTypeManager.SetConnectionString(engine, database, connectionString);
        ConnectionTypeManager.SetConnectionString(engine, rdp, connectionString);
        ConnectionTypeManager.SetConnectionString(engine, group, connectionString);
        Assert.Same(connectionString, ConnectionTypeManager.GetConnectionString(engine, database));
        Assert.Null(ConnectionTypeManager.GetConnectionString(engine, rdp));
        Assert.Null(ConnectionTypeManager.GetConnectionString(engine, group));
        group.GroupDetails.GroupType = GroupConnectionType.Database;
        ConnectionTypeManager.SetConnectionString(engine, group, connectionString);
        Assert.Same(connectionString, ConnectionTypeManager.GetConnectionString(engine, group));

        var commandLine = EntryData.Entry(ConnectionType.CommandLine);
        commandLine.Name = "backup";
        commandLine.Parameter = "  --job $NAME$  ";
        Assert.Equal("--job backup", ConnectionTypeManager.GetParameterValue(engine, commandLine));
        Assert.Null(ConnectionTypeManager.GetParameterValue(engine, EntryData.Entry(ConnectionType.RemoteDesktop)));
        Assert.Equal(string.Empty, ConnectionTypeManager.GetParameterValue(engine, EntryData.Entry(ConnectionType.HubSSHKey)));
    }
}
