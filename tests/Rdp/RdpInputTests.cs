/*
 * Drives a connected session against a loopback listener with keyboard, Unicode, mouse,
 * synchronize, focus, touch, pen and monitor-layout input, then checks that each call shows up as
 * a matching line in the engine's debug log. A second test checks refusals: calls that need a
 * connection fail before Connect, and events for a pen id that was never registered fail after it.
 * A third test checks the static tables that turn Apple and evdev key codes into virtual keys, and
 * virtual keys into scan codes.
 */
using CoreGraphics;
using Daldevel.Rdp.Native;
using Daldevel.Rdp.Native.Input;
using Xunit;

namespace Daldevel.Tests.Rdp;

public class RdpInputTests
{
    [Fact]
    public void InputEventsReachTheEngine()
    {
        using var server = new LoopbackServer();
        using var rdp = Sessions.Create(server.Port);
        // Starts at (0, 0) and changes only when the desktop-size handler runs, so the later pump
        // can tell when the monitor layout has taken effect.
        var desktop = (0, 0);
        rdp.OnDesktopSizeChanged += (width, height) => { desktop = (width, height); return IntPtr.Zero; };
        Assert.True(rdp.Connect());
        // Opened after Connect, so messages logged while the connection was being set up are not
        // among the collected ones.
        using var log = new EngineLog(NativeRdp.WLOG_DEBUG);

        rdp.SendScanCode(NativeRdp.KBD_FLAGS_DOWN | NativeRdp.KBD_FLAGS_EXTENDED, 0x4B);
        rdp.SendUnicode((ushort)'é', false);
        rdp.SendVirtualKeyCode(0x41, true);
        rdp.SendKeyEvent((int)NativeRdp.APPLE_VK_CapsLock, false);
        rdp.SendCursorEvent(10, 20, NativeRdp.PTRFLAGS_DOWN | NativeRdp.PTRFLAGS_LBUTTON);
        Assert.True(rdp.SendSynchronizeEvent((uint)(NativeRdp.KBD_SYNC_NUM_LOCK | NativeRdp.KBD_SYNC_CAPS_LOCK)));
        Assert.True(rdp.SendFocusInEvent(2));
        Assert.True(rdp.HandleTouch(TouchEventType.Down | TouchEventType.HasPressure, 1, 512, 30, 40));
        Assert.True(rdp.RegisterPen(PenEventType.Register | PenEventType.HasPressure, 7, 1024));
        Assert.True(rdp.IsPen(7));
        Assert.False(rdp.IsPen(8));
        // Pen coordinates are logged rounded to the nearest integer: 50.4 becomes x=50 and 60.6
        // becomes y=61, as the expected pen line shows.
        Assert.True(rdp.HandlePen(new PenEventBuilder(PenEventType.Press, 7, new CGPoint(50.4, 60.6)).WithPressure(0.5).WithTiltX(-10)));
        Assert.True(rdp.PenCancelAll());
        Assert.True(rdp.SendMonitorLayout(1600, 900, 150, 200));
        // The resize is seen by running the event loop through Pump, which stops once the handler
        // has reported 1600x900 or after about five seconds.
        Assert.True(Sessions.Pump(rdp, () => desktop == (1600, 900)));

        // Each expected line is matched as a substring of any collected message, so the order in
        // which the lines were logged is not checked.
        foreach (var line in new[] { "keyboard flags=0x4100 scancode=0x4B", "unicode U+00E9 up", "keyboard flags=0x4000 scancode=0x1E",
            "keyboard flags=0x8000 scancode=0x3A", "mouse flags=0x9000 x=10 y=20", "synchronize toggles=0x6", "focus in toggles=0x2",
            "touch flags=0x11 finger=1 pressure=512 x=30 y=40", "pen 7 flags=0x141 x=50 y=61 pressure=0.5 tiltx=-10", "pen 7 released",
            "monitor layout 1600x900 scale 150/200" })
        {
            // The line is passed as the failure message, so a failure names the input that never
            // reached the log.
            Assert.True(log.Contains(line), line);
        }

        rdp.Disconnect();
    }

    [Fact]
    public void InputWithoutAConnectionOrForAnUnknownPenIsRefused()
    {
        using var server = new LoopbackServer();
        using var rdp = Sessions.Create(server.Port);
        // Registering a pen succeeds before Connect, and that registration is what lets the Motion
        // event for pen 1 pass once connected.
        Assert.True(rdp.RegisterPen(PenEventType.Register, 1, 1));
        Assert.False(rdp.SendSynchronizeEvent(0));
        Assert.False(rdp.HandlePen(new PenEventBuilder(PenEventType.Press, 1, new CGPoint(1, 1))));
        Assert.False(rdp.SendMonitorLayout(800, 600));

        Assert.True(rdp.Connect());
        // Pen 2 was never registered, so its event is refused even on a live connection.
        Assert.False(rdp.HandlePen(new PenEventBuilder(PenEventType.Motion, 2, new CGPoint(1, 1))));
        Assert.True(rdp.HandlePen(new PenEventBuilder(PenEventType.Motion, 1, new CGPoint(1, 1))));
        rdp.Disconnect();
    }

    [Fact]
    public void KeyCodeLookupsMapMacKeysToScanCodes()
    {
        var grave = NativeRdp.GetVKFromKeyCode(NativeRdp.APPLE_VK_ANSI_Grave, NativeRdp.KEYCODE_TYPE_APPLE);
        Assert.Equal(0xC0u, grave);
        Assert.Equal(0x29u, NativeRdp.GetScanCodeFromVK(grave, 4));

        var keypadEnter = NativeRdp.GetVKFromKeyCode(0x4C, NativeRdp.KEYCODE_TYPE_APPLE);
        // The keypad key maps to a virtual key with the KBDEXT bit set, and the scan-code lookup
        // keeps that extension in its result.
        Assert.Equal(0x0Du | NativeRdp.KBDEXT, keypadEnter);
        Assert.Equal(0x11Cu, NativeRdp.GetScanCodeFromVK(keypadEnter, 4));
        Assert.Equal(0xA3u, NativeRdp.GetVKFromKeyCode(97, NativeRdp.KEYCODE_TYPE_EVDEV));
        // A key code with no mapping gives 0 rather than throwing, and so does a virtual key with
        // no scan code.
        Assert.Equal(0u, NativeRdp.GetVKFromKeyCode(0x34, NativeRdp.KEYCODE_TYPE_APPLE));
        Assert.Equal(0u, NativeRdp.GetScanCodeFromVK(0xFF, 4));
    }
}
