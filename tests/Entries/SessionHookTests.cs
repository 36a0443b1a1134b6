using Daldevel.RemoteDesktopManager;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.Connectors.Results;
using Daldevel.RemoteDesktopManager.Kernel;
using Daldevel.RemoteDesktopManager.Managers;
using Xunit;

namespace Daldevel.Tests.Entries;

public class SessionHookTests
{
    [Fact]
    public void AnRdpSessionCanLogOffWhileItIsConnected()
    {
        var rdp = EntryData.Entry(ConnectionType.RemoteDesktop, "server.local");
        var engine = EntryData.Engine(rdp);

        Assert.False(ConnectionTypeManager.CanLogOff(rdp));
        ConnectionTypeManager.AfterConnect(engine, rdp);
        Assert.True(EmbeddedViewService.GetEmbeddedView(rdp).IsRDP);
        Assert.True(ConnectionTypeManager.CanLogOff(rdp));

        ConnectionTypeManager.AfterClose(engine, new ConnectionResult { Connection = rdp });
        Assert.Null(EmbeddedViewService.GetEmbeddedView(rdp));
        Assert.False(ConnectionTypeManager.CanLogOff(rdp));
        Assert.True(ConnectionTypeManager.CanLogOff(EntryData.Entry(ConnectionType.VNC)));
        Assert.False(ConnectionTypeManager.CanLogOff(null));
    }

    [Fact]
    public void ACopyIsClosedByTheConnectorOfItsOriginal()
    {
        var rdp = EntryData.Entry(ConnectionType.RemoteDesktop, "server.local");
        var engine = EntryData.Engine(rdp);
        var copy = rdp.Copy();
        copy.ID = Guid.NewGuid();
        ConnectionTypeManager.AfterConnect(engine, copy);
        copy.ConnectionType = ConnectionType.TemplateGroup;

        ConnectionTypeManager.AfterClose(engine, new ConnectionResult { Connection = copy, OriginalConnectionID = Guid.NewGuid().ToString() });
        Assert.NotNull(EmbeddedViewService.GetEmbeddedView(copy));
        ConnectionTypeManager.AfterClose(engine, new ConnectionResult { Connection = copy, OriginalConnectionID = rdp.ID.ToString() });
        Assert.Null(EmbeddedViewService.GetEmbeddedView(copy));
    }

    [Fact]
    public void OnlyEmbeddedKindsOpenAView()
    {
        var engine = EntryData.Engine();
        var citrix = EntryData.Entry(ConnectionType.Citrix, "farm.local");
        var assistance = EntryData.Entry(ConnectionType.RemoteAssistance);
        var ssh = EntryData.Entry(ConnectionType.SSHShell, "shell.local");

        ConnectionTypeManager.AfterConnect(engine, citrix);
        ConnectionTypeManager.AfterConnect(engine, assistance);
        ConnectionTypeManager.AfterConnect(engine, ssh);
        ConnectionTypeManager.AfterConnect(engine, null);
        Assert.Null(EmbeddedViewService.GetEmbeddedView(citrix));
        Assert.Null(EmbeddedViewService.GetEmbeddedView(assistance));
        Assert.False(EmbeddedViewService.GetEmbeddedView(ssh).IsRDP);
        Assert.True(ConnectionTypeManager.CanLogOff(ssh));
        ConnectionTypeManager.AfterClose(engine, new ConnectionResult { Connection = ssh });
        ConnectionTypeManager.AfterClose(engine, null);
        Assert.Null(EmbeddedViewService.GetEmbeddedView(ssh));
    }

    [Fact]
    public void KillingTheProcessAndCustomOpen()
    {
        var engine = EntryData.Engine();
        var shortcut = EntryData.Entry(ConnectionType.Shortcut);

        Assert.True(ConnectionTypeManager.CanCloseWithKillProcess(engine, EntryData.Entry(ConnectionType.Citrix)));
        Assert.False(ConnectionTypeManager.CanCloseWithKillProcess(engine, EntryData.Entry(ConnectionType.FTPNative)));
        Assert.False(ConnectionTypeManager.CanCloseWithKillProcess(engine, EntryData.Entry(ConnectionType.HubSecureNote)));
        Assert.False(ConnectionTypeManager.CanCloseWithKillProcess(engine, null));

        Assert.False(ConnectionTypeManager.PrepareCustomOpen(engine, shortcut));
        shortcut.Url = "/Applications/Notes.app";
        Assert.True(ConnectionTypeManager.PrepareCustomOpen(engine, shortcut));
        Assert.True(ConnectionTypeManager.PrepareCustomOpen(engine, EntryData.Entry(ConnectionType.HubSecureNote)));
        Assert.False(ConnectionTypeManager.PrepareCustomOpen(engine, null));
    }
}
