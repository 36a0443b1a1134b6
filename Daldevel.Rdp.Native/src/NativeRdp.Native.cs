/*
 * Defines static values for glyph cache levels, audio redirection modes, keyboard and pointer
 * input flags, Apple keyboard types and key codes, keycode kinds and log levels.
 */
namespace Daldevel.Rdp.Native;

public partial class NativeRdp
{
    public static readonly uint GLYPH_SUPPORT_NONE = 0; /* no glyph caching */
    public static readonly uint GLYPH_SUPPORT_PARTIAL = 1; /* local text cache only */
    public static readonly uint GLYPH_SUPPORT_FULL = 2; /* remote text cache only */
    public static readonly uint GLYPH_SUPPORT_ENCODE = 3; /* remote text cache with glyph encoding */

    public static readonly int AUDIO_MODE_REDIRECT  = 0;
    public static readonly int AUDIO_MODE_PLAY_ON_SERVER = 1;
    public static readonly int AUDIO_MODE_NONE = 2;
    /// <summary>
    /// KBDEXT and KBD_FLAGS_EXTENDED carry the same value 0x0100, but as ushort and int, so mixing
    /// them in one expression widens the ushort to int.
    /// </summary>
    public static readonly ushort KBDEXT = 0x0100;
    /// <summary>
    /// Key flags combine by OR: an extended key going up is KBD_FLAGS_RELEASE | KBD_FLAGS_EXTENDED
    /// = 0x8100.
    /// </summary>
    public static readonly int KBD_FLAGS_DOWN = 0x4000;
    public static readonly int KBD_FLAGS_EXTENDED = 0x0100;
    public static readonly int KBD_FLAGS_RELEASE = 0x8000;
    /// <summary>
    /// Lock-state bits 1, 2, 4 and 8 combine into one sync value; Num Lock plus Caps Lock gives
    /// 0x02 | 0x04 = 0x06.
    /// </summary>
    public static readonly int KBD_SYNC_SCROLL_LOCK = 0x00000001;
    public static readonly int KBD_SYNC_NUM_LOCK = 0x00000002;
    public static readonly int KBD_SYNC_CAPS_LOCK = 0x00000004;
    public static readonly int KBD_SYNC_KANA_LOCK = 0x00000008;

    public static readonly int APPLE_KEYBOARD_TYPE_ANSI = 0;
    public static readonly int APPLE_KEYBOARD_TYPE_ISO = 1;
    public static readonly int APPLE_KEYBOARD_TYPE_JIS = 2;
    public static readonly uint APPLE_VK_ANSI_Grave = 50;
    public static readonly uint APPLE_VK_CapsLock = 57;
    public static readonly uint APPLE_VK_ISO_Section = 10;
    /// <summary>
    /// Pointer flags share one mask: a left button press is PTRFLAGS_DOWN | PTRFLAGS_LBUTTON =
    /// 0x9000.
    /// </summary>
    public static readonly int PTRFLAGS_DOWN = 0x8000;
    public static readonly int PTRFLAGS_LBUTTON = 0x1000;
    public static readonly int PTRFLAGS_MBUTTON = 0x4000;
    public static readonly int PTRFLAGS_MOVE = 0x0800;
    public static readonly int PTRFLAGS_RBUTTON = 0x2000;
    public static readonly int PTRFLAGS_WHEEL = 0x0200;
    public static readonly int PTRFLAGS_HWHEEL = 0x0400;
    public static readonly int PTRFLAGS_WHEEL_NEGATIVE = 0x0100;

    /// <summary>
    /// Extended button flags reuse 0x8000 as the down bit but number their buttons from 0x0001. A
    /// value built from these must not be read with the PTRFLAGS button bits.
    /// </summary>
    public static readonly int PTR_XFLAGS_DOWN = 0x8000;
    public static readonly int PTR_XFLAGS_BUTTON1 = 0x0001;
    public static readonly int PTR_XFLAGS_BUTTON2 = 0x0002;

    public static readonly uint KEYCODE_TYPE_APPLE = 1;
    public static readonly uint KEYCODE_TYPE_EVDEV = 2;

    /// <summary>
    /// Log levels run from 0 to 6 in order, TRACE through OFF.
    /// </summary>
    public static readonly int WLOG_TRACE = 0;
    public static readonly int WLOG_DEBUG = 1;
    public static readonly int WLOG_INFO = 2;
    public static readonly int WLOG_WARN = 3;
    public static readonly int WLOG_ERROR =4;
    public static readonly int WLOG_FATAL =5;
    public static readonly int WLOG_OFF = 6;
}
