/*
 * Tests quick connect together with opened-connection tracking. A quick connect builds a session
 * that OpenedConnectionService watches per engine without adding it to the engine's connections. A
 * fresh OpenedConnectionService still sees that session, so the opened list is not kept per
 * instance. Opening a saved entry twice reuses the first session unless the entry allows several,
 * and closing by ID removes sessions and their embedded views. A failed quick connect leaves
 * nothing opened and sets an error code whose message differs from the unknown-code one.
 */
using Daldevel.RemoteDesktopManager;
using Daldevel.RemoteDesktopManager.Kernel;
using Daldevel.RemoteDesktopManager.Services;
using Daldevel.RemoteDesktopManager.Services.Managers;
using Xunit;
using static Daldevel.Tests.Entries.EntryData;

namespace Daldevel.Tests.Network;

public class QuickConnectTests
{
    [Fact]
    public void QuickConnectToLoopbackRdpIsAnOpenedSessionUntilClosed()
    {
        var engine = Engine();
        var parameter = new QuickConnectParameter { Host = "127.0.0.1", Port = 3389, ConnectionType = ConnectionType.RemoteDesktop, UserName = "admin", Password = "secret" };

        Assert.True(new QuickConnectService().QuickConnect(engine, parameter));
        Assert.Null(parameter.ErrorCode);
        var opened = new OpenedConnectionService();
        // The predicate limits the check to this engine's watchers, so exactly one of them must be
        // the quick-connect session.
        var session = Assert.Single(opened.ConnectionWatchers, watcher => watcher.Engine == engine);
        Assert.Equal(("127.0.0.1", 3389, "admin", ConnectionType.RemoteDesktop), (session.Connection.Url, session.Connection.HostPort, session.Connection.UserName, session.ConnectionType));
        // The quick-connect session is not stored in the engine's connections, yet it is listed as
        // opened just below.
        Assert.Empty(engine.Connections);
        Assert.Contains(opened.GetOpenedConnections(engine), connection => connection.ConnectionID == session.Connection.ID);
        Assert.NotNull(EmbeddedViewService.GetEmbeddedView(session.Connection));

        // Closing by the session's connection ID also drops its embedded view, as the next two
        // asserts check.
        opened.Close(engine, session.Connection.ID);
        Assert.False(opened.IsOpened(engine, session.Connection));
        Assert.Null(EmbeddedViewService.GetEmbeddedView(session.Connection));
    }

    [Fact]
    public void AnEntryAlreadyOpenIsFocusedUnlessItAllowsAnotherSession()
    {
        var engine = Engine();
        var entry = Entry(ConnectionType.RemoteDesktop, "127.0.0.1", 3389);
        var opened = new OpenedConnectionService();

        var first = ActionService.OpenConnection(engine, entry, null);
        // While the first session is open, opening the same entry again returns that very session
        // object.
        Assert.Same(first, ActionService.OpenConnection(engine, entry, null));
        Assert.Single(opened.GetOpenedConnections(engine));
        entry.AllowMultipleConnection = true;
        // Once the entry allows multiple connections, a second, distinct session is opened beside
        // the first.
        Assert.NotSame(first, ActionService.OpenConnection(engine, entry, null));
        Assert.Equal(2, opened.GetOpenedConnections(engine).Length);
        // One close by the entry's ID empties the list, so both sessions carry that ID.
        opened.Close(engine, entry.ID);
        Assert.Empty(opened.GetOpenedConnections(engine));
    }

    /// <summary>
    /// Each case trips one check in turn: an empty host, a host containing a space, a port above
    /// 65535, an unsupported connection type, and finally a Host type that passes the checks but
    /// fails to open.
    /// </summary>
    [Theory]
    [InlineData("", 0, ConnectionType.RemoteDesktop, QuickConnectManager.ErrorHostEmpty)]
    [InlineData("bad host", 0, ConnectionType.RemoteDesktop, QuickConnectManager.ErrorHostInvalid)]
    [InlineData("127.0.0.1", 70000, ConnectionType.RemoteDesktop, QuickConnectManager.ErrorPortInvalid)]
    [InlineData("127.0.0.1", 0, ConnectionType.Dameware, QuickConnectManager.ErrorTypeNotSupported)]
    [InlineData("127.0.0.1", 0, ConnectionType.Host, QuickConnectManager.ErrorOpenFailed)]
    public void AQuickConnectThatCantOpenFailsWithItsErrorCode(string host, int port, ConnectionType type, string errorCode)
    {
        var engine = Engine();
        var service = new QuickConnectService();
        var parameter = new QuickConnectParameter { Host = host, Port = port, ConnectionType = type };

        Assert.False(service.QuickConnect(engine, parameter));
        Assert.Equal(errorCode, parameter.ErrorCode);
        // The message for each code must differ from the one given for an unknown code, so every
        // code has its own localized text.
        Assert.NotEqual(service.ErrorCodeToLocalizedMessage("Unknown"), service.ErrorCodeToLocalizedMessage(errorCode));
        Assert.Empty(new OpenedConnectionService().GetOpenedConnections(engine));
    }
}
