/*
 * Checks the hooks run around a session. AfterConnect opens an embedded view for kinds that embed,
 * and AfterClose removes it. CanLogOff and CanCloseWithKillProcess answer from the entry's kind
 * and that view state. EmbeddedViewService is looked up by entry to see whether a view is open.
 * PrepareCustomOpen is checked for shortcuts, hub notes and null.
 */
using Daldevel.RemoteDesktopManager;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.Connectors.Results;
using Daldevel.RemoteDesktopManager.Kernel;
using Xunit;
using static Daldevel.RemoteDesktopManager.Managers.ConnectionTypeManager;
using static Daldevel.RemoteDesktopManager.ConnectionType;
using static Daldevel.Tests.Entries.EntryData;

namespace Daldevel.Tests.Entries;

public class SessionHookTests
{
    [Fact]
    public void AnRdpSessionCanLogOffWhileItIsConnected()
    {
        var rdp = Entry(RemoteDesktop, "srv.lan");
        var engine = Engine(rdp);

        // An RDP entry can log off only while its embedded view exists: false before connect, true
        // after, and false again after close. VNC answers true with no session at all.
        Assert.False(CanLogOff(rdp));
        AfterConnect(engine, rdp);
        Assert.True(EmbeddedViewService.GetEmbeddedView(rdp).IsRDP);
        Assert.True(CanLogOff(rdp));

        AfterClose(engine, new ConnectionResult { Connection = rdp });
        Assert.Null(EmbeddedViewService.GetEmbeddedView(rdp));
        Assert.False(CanLogOff(rdp));
        Assert.True(CanLogOff(Entry(VNC)));
        Assert.False(CanLogOff(null));
    }

    [Fact]
    public void ACopyIsClosedByTheConnectorOfItsOriginal()
    {
        var rdp = Entry(RemoteDesktop, "srv.lan");
        var engine = Engine(rdp);
        var copy = rdp.Copy();
        copy.ID = Guid.NewGuid();
        // The copy has its own ID and is then switched to TemplateGroup, which has no connector.
        // Closing it therefore depends on OriginalConnectionID pointing at the RDP entry.
        AfterConnect(engine, copy);
        copy.ConnectionType = TemplateGroup;

        // An original ID that matches no entry leaves the view open.
        AfterClose(engine, new ConnectionResult { Connection = copy, OriginalConnectionID = Guid.NewGuid().ToString() });
        Assert.NotNull(EmbeddedViewService.GetEmbeddedView(copy));
        AfterClose(engine, new ConnectionResult { Connection = copy, OriginalConnectionID = rdp.ID.ToString() });
        Assert.Null(EmbeddedViewService.GetEmbeddedView(copy));
    }

    [Fact]
    public void OnlyEmbeddedKindsOpenAView()
    {
        var engine = Engine();
        var citrix = Entry(Citrix, "farm.lan");
        var assistance = Entry(RemoteAssistance);

        // Neither kind gets a view after connect, and AfterClose with a null result must not
        // throw.
        AfterConnect(engine, citrix);
        AfterConnect(engine, assistance);
        Assert.Null(EmbeddedViewService.GetEmbeddedView(citrix));
        Assert.Null(EmbeddedViewService.GetEmbeddedView(assistance));
        AfterClose(engine, null);
    }

    [Fact]
    public void KillingTheProcessAndCustomOpen()
    {
        var engine = Engine();
        var shortcut = Entry(Shortcut);

        Assert.True(CanCloseWithKillProcess(engine, Entry(Citrix)));
        Assert.False(CanCloseWithKillProcess(engine, Entry(FTPNative)));
        Assert.False(CanCloseWithKillProcess(engine, Entry(HubSecureNote)));

        // A shortcut with no path cannot be prepared. Once it is given an .app bundle path it can
        // be.
        Assert.False(PrepareCustomOpen(engine, shortcut));
        shortcut.Url = "/Applications/Notes.app";
        Assert.True(PrepareCustomOpen(engine, shortcut));
        Assert.True(PrepareCustomOpen(engine, Entry(HubSecureNote)));
        Assert.False(PrepareCustomOpen(engine, null));
    }
}
