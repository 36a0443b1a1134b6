/*
 * Checks ConnectionTypeManager's host helpers on entries built by EntryData: how a host, port,
 * user, domain, URL, connection string and parameter are read and written for each connection
 * kind. A stored port of 0 falls back to the kind's default, such as 3389 for Remote Desktop,
 * while groups and data entries keep their values in their own fields. Variable hosts are resolved
 * on a copy, so the stored entry keeps its template.
 */
using Daldevel.RemoteDesktopManager;
using Daldevel.RemoteDesktopManager.Business;
using Xunit;
using static Daldevel.RemoteDesktopManager.Managers.ConnectionTypeManager;
using static Daldevel.RemoteDesktopManager.ConnectionType;
using static Daldevel.Tests.Entries.EntryData;

namespace Daldevel.Tests.Entries;

public class AddressTests
{
    [Fact]
    public void HostForms()
    {
        var engine = Engine();
        var rdp = Entry(RemoteDesktop, "srv.lan");
        rdp.UserName = "admin";

        // GetHostFull omits the default port, GetHostWithPort adds 3389, and GetHostExtended puts
        // the user name before the host.
        Assert.Equal("srv.lan", GetHostFull(engine, rdp));
        Assert.Equal("srv.lan:3389", GetHostWithPort(engine, rdp));
        Assert.Equal("admin@srv.lan", GetHostExtended(engine, rdp));

        // A 'host:port' string is split into Url and HostPort.
        SetHostFull(engine, rdp, "other.lan:3390");
        Assert.Equal(("other.lan", 3390), (rdp.Url, rdp.HostPort));
        Assert.Equal("other.lan:3390", GetHostFull(engine, rdp));
        SetHostWithPort(engine, rdp, "plain.lan");
        // A plain host stores port 0, and GetHostPort then reports the Remote Desktop default,
        // 3389.
        Assert.Equal(("plain.lan", 0, 3389), (rdp.Url, rdp.HostPort, GetHostPort(engine, rdp)));

        // A null entry gives port 0 rather than an exception.
        Assert.Equal(0, GetHostPort(engine, null));
        // A command line entry has no host, so an empty string comes back rather than its stored
        // text.
        Assert.Equal(string.Empty, GetHost(engine, Entry(CommandLine, "not-a-host")));
    }

    [Fact]
    public void GroupsAndDataEntriesKeepTheirOwnHosts()
    {
        var engine = Engine();
        var group = Entry(Group);
        var dataEntry = Entry(DataEntry);
        dataEntry.Name = "Bank";
        dataEntry.DataEntry.Host = "$NAME$.lan";
        dataEntry.DataEntry.Port = 8443;
        dataEntry.DataEntry.UrlMain = "https://bank.lan";

        SetHostFull(engine, group, "gateway.lan:8080");
        Assert.Equal("gateway.lan:8080", GetHostFull(engine, group));
        // $NAME$ in the data entry's host is replaced by the entry name, so '$NAME$.lan' with port
        // 8443 gives 'Bank.lan:8443'.
        Assert.Equal("Bank.lan:8443", GetHostWithPort(engine, dataEntry));
        Assert.Equal(8443, GetHostPort(engine, dataEntry));
        Assert.Equal("https://bank.lan", GetUrl(engine, dataEntry));
    }

    [Fact]
    public void DynamicPortOfAnSshShellWithoutForwardsAndOfOtherKinds()
    {
        // An SSH shell with no forwards reports -1, while a VNC entry gives its own port, here
        // 5901.
        Assert.Equal(-1, GetDynamicPort(Entry(SSHShell, "ssh.lan")));
        Assert.Equal(5901, GetDynamicPort(Entry(VNC, "desk", 5901)));
    }

    [Fact]
    public void AVariableHostIsResolvedOnACopy()
    {
        var engine = Engine();
        var rdp = Entry(RemoteDesktop, "user@$NAME$.corp.lan:3390");
        rdp.Name = "web01";
        rdp.HostSourceMode = HostSourceMode.Variable;

        // Resolving drops the user and port as well: 'user@$NAME$.corp.lan:3390' named web01 gives
        // 'web01.corp.lan'.
        Assert.Equal("web01.corp.lan", GetHostResolved(engine, rdp));
        // The entry itself still holds the template and Variable mode after resolving.
        Assert.Equal(("user@$NAME$.corp.lan:3390", HostSourceMode.Variable), (rdp.Url, rdp.HostSourceMode));
        // Passing true resolves the variable but keeps the user and port.
        Assert.Equal("user@web01.corp.lan:3390", GetHost(engine, rdp, true));
        Assert.Null(GetHostResolved(engine, null));
    }

    [Fact]
    public void Urls()
    {
        var engine = Engine();
        var web = Entry(WebBrowser, "https://intranet.lan/app/start?x=1");
        var ssh = Entry(SSHShell);

        // The main URL is scheme and host only; path and query are dropped.
        Assert.Equal("https://intranet.lan", GetHostUrlMain(engine, web));
        SetHostUrl(engine, web, "http://portal.lan:8080/");
        Assert.Equal(("portal.lan", 8080), (GetHost(engine, web), GetHostPort(engine, web)));
        SetHost(engine, web, "renamed.lan");
        // Renaming the host keeps the scheme, port and path set before.
        Assert.Equal("http://renamed.lan:8080/", GetHostUrl(engine, web));

        SetHostUrl(engine, ssh, "ssh://ssh.lan:2222");
        Assert.Equal("ssh://ssh.lan:2222", GetHostUrl(engine, ssh));
        // A bare host set on an SSH entry gains the ssh scheme and default port 22 in its main
        // URL.
        SetHostUrl(engine, ssh, "shell2.lan");
        Assert.Equal("ssh://shell2.lan:22", GetHostUrlMain(engine, ssh));

    }

    [Fact]
    public void DomainsConnectionStringsAndParameters()
    {
        var engine = Engine();
        var rdp = Entry(RemoteDesktop, "srv.lan");
        var group = Entry(Group);
        var database = Entry(Database, "sql.lan");
        var connectionString = new DataConnectionString { ConnectionString = "Server=sql.lan" };

        SetHostDomain(engine, rdp, "corp");
        SetHostDomain(engine, group, "lab");
        Assert.Equal(("corp", "lab"), (GetHostDomain(engine, rdp), GetHostDomain(engine, group)));

        SetConnectionString(engine, database, connectionString);
        // Ignored for a plain group; only after its GroupType is Database does the group keep the
        // connection string.
        SetConnectionString(engine, group, connectionString);
        Assert.Same(connectionString, GetConnectionString(engine, database));
        Assert.Null(GetConnectionString(engine, group));
        group.GroupDetails.GroupType = GroupConnectionType.Database;
        SetConnectionString(engine, group, connectionString);
        Assert.Same(connectionString, GetConnectionString(engine, group));

        var commandLine = Entry(CommandLine);
        commandLine.Name = "backup";
        commandLine.Parameter = "  --job $NAME$  ";
        // The parameter is trimmed and $NAME$ is replaced by the entry name.
        Assert.Equal("--job backup", GetParameterValue(engine, commandLine));
        // A Hub SSH key has no parameter and gives an empty string.
        Assert.Equal(string.Empty, GetParameterValue(engine, Entry(HubSSHKey)));
    }
}
