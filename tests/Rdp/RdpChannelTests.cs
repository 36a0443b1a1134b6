/*
 * Tests the native RDP wrapper against a local loopback server. Each session is configured,
 * connected, used and disconnected on the test thread. Server replies are handled when the
 * session's events are processed, either through CheckEventHandles or through Sessions.Pump with a
 * condition. Virtual channel writes come back as channel data, and clipboard text sent to the
 * server returns as clipboard-changed events. With the managed clipboard on, pasteboard copies
 * pass through the client and server copy hooks, whose refusals and failures the tests observe.
 */
using System.Runtime.InteropServices;
using AppKit;
using Daldevel.Rdp.Native;
using Xunit;

namespace Daldevel.Tests.Rdp;

public class RdpChannelTests
{
    /// <summary>
    /// The README's Daldevel.Rdp.Native example, step by step.
    /// </summary>
    [Fact]
    public void VirtualChannelWriteComesBackAsChannelData()
    {
        using var server = new LoopbackServer();
        NativeRdp.TryCreate(out var rdp);
        using (rdp)
        {
            var received = new List<string>();
            string desktop = null;
            rdp.SetConnectionInfo("127.0.0.1", "alice", "secret", "", 32, server.Port, 0);
            rdp.SetDesktopWidth(1280);
            rdp.SetDesktopHeight(800);
            // Accepting every certificate lets the connection to the loopback server proceed
            // without a prompt.
            rdp.OnVerifyCertificate += (host, port, commonName, subject, issuer, fingerprint, flags) => true;
            // Records the size the session reports, which the assert below expects to match the
            // 1280 by 800 set above.
            rdp.OnDesktopSizeChanged += (width, height) => { desktop = $"desktop {width}x{height}"; return IntPtr.Zero; };
            // The size is in bytes and the text is UTF-16, so halving it gives the character
            // count: "hello" arrives as 10 bytes and is read as 5 characters.
            rdp.OnChannelReceivedData += (channel, buffer, size) => received.Add($"{channel}: {Marshal.PtrToStringUni(buffer, (int)size / 2)}");
            rdp.CreateVirtualChannels("echo");

            Assert.True(rdp.Connect());
            // The length passed is in bytes, two per character, and a zero result is expected for
            // an accepted write.
            Assert.Equal(0u, rdp.VirtualChannelWrite("echo", "hello", "hello".Length * 2));
            // Both calls come before Disconnect, so the events they process have already filled
            // desktop and received by the time of the asserts.
            Assert.Equal(0, rdp.WaitForSingleObject());
            Assert.True(rdp.CheckEventHandles(IntPtr.Zero));
            Assert.True(rdp.Disconnect());

            Assert.Equal("desktop 1280x800", desktop);
            Assert.Equal(new[] { "echo: hello" }, received);
        }
    }

    [Fact]
    public void VirtualChannelWriteRefusesUnknownChannelsAndClosedSessions()
    {
        using var server = new LoopbackServer();
        using var rdp = Sessions.Create(server.Port);
        rdp.CreateVirtualChannels("echo");
        // A write before Connect is refused with a non-zero code. After connecting, an unknown
        // channel name and a zero length each give their own code.
        Assert.Equal(4u, rdp.VirtualChannelWrite("echo", "x", 2));

        Assert.True(rdp.Connect());
        Assert.Equal(13u, rdp.VirtualChannelWrite("other", "x", 2));
        Assert.Equal(17u, rdp.VirtualChannelWrite("echo", "x", 0));
        rdp.Disconnect();
    }

    [Fact]
    public void ClipboardTextGoesToTheServerAndComesBackAsClipboardChanged()
    {
        using var server = new LoopbackServer();
        using var rdp = Sessions.Create(server.Port);
        rdp.RedirectClipboard = true;
        var changes = new List<string>();
        rdp.OnClipboardChanged += changes.Add;
        // Before Connect SetClipboard returns false, and once connected it returns true.
        Assert.False(rdp.SetClipboard("before the channel"));

        Assert.True(rdp.Connect());
        rdp.SendClipboardText("from the client");
        // Pump processes session events and is expected to return true once the condition holds.
        Assert.True(Sessions.Pump(rdp, () => changes.Count == 1));
        Assert.True(rdp.SetClipboard("stored"));
        // Non-ASCII text must come back unchanged, as the final list shows.
        rdp.SendClipboard("sent: héllo");
        Assert.True(Sessions.Pump(rdp, () => changes.Count == 2));
        rdp.Disconnect();

        Assert.Equal(new[] { "from the client", "sent: héllo" }, changes);
    }

    [Fact]
    public void ManagedClipboardFollowsThePasteboardThroughTheCopyHooks()
    {
        using var server = new LoopbackServer();
        using var rdp = Sessions.Create(server.Port);
        rdp.RedirectClipboard = true;
        rdp.ClipboardSettings.EnableManagedClipboard = true;
        var clientCopies = 0;
        var serverCopies = 0;
        var allowClientCopy = false;
        // The client hook counts its calls and allows a copy only while allowClientCopy is true;
        // the server hook counts and always allows.
        rdp.OnBeforeClientCopy += () => { clientCopies++; return allowClientCopy; };
        rdp.OnBeforeServerCopy += () => { serverCopies++; return true; };
        Assert.True(rdp.Connect());
        var pasteboard = NSPasteboard.GeneralPasteboard;

        Copy(pasteboard, "refused");
        // A refused client copy never reaches the server: even after pumping and one more event
        // check, the server hook has not run.
        Assert.True(Sessions.Pump(rdp, () => clientCopies == 1));
        rdp.CheckEventHandles(IntPtr.Zero);
        Assert.Equal(0, serverCopies);

        allowClientCopy = true;
        Copy(pasteboard, "copied here");
        Assert.True(Sessions.Pump(rdp, () => serverCopies == 1));
        // The allowed copy goes through the server hook, the pasteboard still holds the copied
        // text, and each copy ran the client hook once.
        Assert.Equal("copied here", pasteboard.GetStringForType(NSPasteboard.NSPasteboardTypeString));
        Assert.Equal(2, clientCopies);
        rdp.Disconnect();
    }

    [Fact]
    public void FailingServerCopyHookIsReportedAsClipboardFailure()
    {
        using var server = new LoopbackServer();
        using var rdp = Sessions.Create(server.Port);
        rdp.RedirectClipboard = true;
        rdp.ClipboardSettings.EnableManagedClipboard = true;
        var failure = new InvalidOperationException("hook failed");
        ClipboardFailureEventArgs reported = null;
        // The server hook throws. The failure handler, attached after Connect, must receive that
        // same exception object.
        rdp.OnBeforeServerCopy += () => throw failure;
        Assert.True(rdp.Connect());
        rdp.OnClipboardOperationFailed += (sender, e) => reported = e;

        rdp.SendClipboardText("from the server");
        Assert.True(Sessions.Pump(rdp, () => reported != null));
        Assert.Same(failure, reported.Exception);
        rdp.Disconnect();
    }

    private static void Copy(NSPasteboard pasteboard, string text)
    {
        // AppKit expects the pasteboard's contents to be cleared before a new string is written to
        // it.
        pasteboard.ClearContents();
        pasteboard.SetStringForType(text, NSPasteboard.NSPasteboardTypeString);
    }
}
