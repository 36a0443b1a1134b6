/*
 * Declares the managed entry points into the native DaldevelRdp library, along with the protocol
 * constants that callers pass into them or compare their results against. Every extern binds by an
 * exact EntryPoint with the Cdecl convention, so its argument list must match the native signature
 * position by position. Most strings cross as IntPtr values that the caller allocates and frees,
 * callbacks cross as delegates that the caller must keep alive, and bools are narrowed to one byte
 * with I1. Members marked public stay within the assembly, because the enclosing Ffi class is
 * internal. The sixteen pen variants append optional pressure, rotation, tiltx and tilty after x
 * and y, always in that order.
 */
using System;
using System.Runtime.InteropServices;

namespace Daldevel.Rdp.Native;

#pragma warning disable CA1401 // P/Invoke method 'Ffi.PrintMessage' should not be visible
#pragma warning disable CA2101 // Specify marshaling for P/Invoke string arguments

public partial class NativeRdp
{
    internal static partial class Ffi
    {
        // Copied from WinPR headers

        /* TOUCH_CONTACT flags */
        internal const uint FREERDP_TOUCH_DOWN = 0x00000001;
        /// <summary>
        /// Touch flags are single bits and combine with |. A press that carries pressure is
        /// FREERDP_TOUCH_DOWN | FREERDP_TOUCH_HAS_PRESSURE = 0x1 | 0x10 = 0x11. These values fit
        /// the uint flags argument of HandleTouch further down.
        /// </summary>
        internal const uint FREERDP_TOUCH_UP = 0x00000002;
        internal const uint FREERDP_TOUCH_MOTION = 0x00000004;
        internal const uint FREERDP_TOUCH_HAS_PRESSURE = 0x00000010;

        /// <summary>
        /// Layout types are bit flags with the same uint type as the types argument of
        /// freerdp_keyboard_get_layouts. STANDARD | VARIANT gives 0x3, and all three together give
        /// 0x7.
        /// </summary>
        internal const uint RDP_KEYBOARD_LAYOUT_TYPE_STANDARD = 0x0001u;
        internal const uint RDP_KEYBOARD_LAYOUT_TYPE_VARIANT = 0x0002u;
        internal const uint RDP_KEYBOARD_LAYOUT_TYPE_IME = 0x0004u;

        /* Virtual Channel errors */
        internal const uint CHANNEL_RC_OK = 0;
        /// <summary>
        /// Channel result codes are consecutive values from 0 to 20, not bits, so test them with ==
        /// rather than &amp;. CHANNEL_RC_OK is the only zero among them.
        /// </summary>
        internal const uint CHANNEL_RC_ALREADY_INITIALIZED = 1;
        internal const uint CHANNEL_RC_NOT_INITIALIZED = 2;
        internal const uint CHANNEL_RC_ALREADY_CONNECTED = 3;
        internal const uint CHANNEL_RC_NOT_CONNECTED = 4;
        internal const uint CHANNEL_RC_TOO_MANY_CHANNELS = 5;
        internal const uint CHANNEL_RC_BAD_CHANNEL = 6;
        internal const uint CHANNEL_RC_BAD_CHANNEL_HANDLE = 7;
        internal const uint CHANNEL_RC_NO_BUFFER = 8;
        internal const uint CHANNEL_RC_BAD_INIT_HANDLE = 9;
        internal const uint CHANNEL_RC_NOT_OPEN = 10;
        internal const uint CHANNEL_RC_BAD_PROC = 11;
        internal const uint CHANNEL_RC_NO_MEMORY = 12;
        internal const uint CHANNEL_RC_UNKNOWN_CHANNEL_NAME = 13;
        internal const uint CHANNEL_RC_ALREADY_OPEN = 14;
        internal const uint CHANNEL_RC_NOT_IN_VIRTUALCHANNELENTRY = 15;
        internal const uint CHANNEL_RC_NULL_DATA = 16;
        internal const uint CHANNEL_RC_ZERO_LENGTH = 17;
        internal const uint CHANNEL_RC_INVALID_INSTANCE = 18;
        internal const uint CHANNEL_RC_UNSUPPORTED_VERSION = 19;
        /// <summary>
        /// CHANNEL_RC_INITIALIZATION_ERROR (20) is the highest code named here, so a larger
        /// returned value matches none of these constants.
        /// </summary>
        internal const uint CHANNEL_RC_INITIALIZATION_ERROR = 20;

        /* Clipboard format ids */
        public const uint CF_RAW = 0x0000;
        /// <summary>
        /// Format ids are plain numbers, not flags. CF_RAW is 0, and the named formats run without
        /// gaps up to CF_DIBV5 = 0x11.
        /// </summary>
        public const uint CF_TEXT = 0x0001;
        public const uint CF_BITMAP = 0x0002;
        public const uint CF_METAFILEPICT = 0x0003;
        public const uint CF_SYLK = 0x0004;
        public const uint CF_DIF = 0x0005;
        public const uint CF_TIFF = 0x0006;
        public const uint CF_OEMTEXT = 0x0007;
        public const uint CF_DIB = 0x0008;
        public const uint CF_PALETTE = 0x0009;
        public const uint CF_PENDATA = 0x000A;
        public const uint CF_RIFF = 0x000B;
        public const uint CF_WAVE = 0x000C;
        public const uint CF_UNICODETEXT = 0x000D;
        public const uint CF_ENHMETAFILE = 0x000E;
        public const uint CF_HDROP = 0x000F;
        public const uint CF_LOCALE = 0x0010;
        public const uint CF_DIBV5 = 0x0011;
        /// <summary>
        /// CF_MAX is one past the last named id, so every id above satisfies id &lt; CF_MAX. For
        /// example, 0x11 passes that test and 0x12 does not.
        /// </summary>
        public const uint CF_MAX = 0x0012;

        /* Clipboard message types */
        internal const short CB_MONITOR_READY = 0x0001;
        /// <summary>
        /// Message type ids are 16-bit shorts that run sequentially from 1 to 0x0B. Comparing one
        /// with an int widens it without loss.
        /// </summary>
        internal const short CB_FORMAT_LIST = 0x0002;
        internal const short CB_FORMAT_LIST_RESPONSE = 0x0003;
        internal const short CB_FORMAT_DATA_REQUEST = 0x0004;
        internal const short CB_FORMAT_DATA_RESPONSE = 0x0005;
        internal const short CB_TEMP_DIRECTORY = 0x0006;
        internal const short CB_CLIP_CAPS = 0x0007;
        internal const short CB_FILECONTENTS_REQUEST = 0x0008;
        internal const short CB_FILECONTENTS_RESPONSE = 0x0009;
        internal const short CB_LOCK_CLIPDATA = 0x000A;
        internal const short CB_UNLOCK_CLIPDATA = 0x000B;

        /* Clipboard response types */
        internal const short CB_RESPONSE_OK = 0x0001;
        /// <summary>
        /// The response values occupy distinct bits 0x1, 0x2 and 0x4, so any mix of them can be
        /// taken apart by masking.
        /// </summary>
        internal const short CB_RESPONSE_FAIL = 0x0002;
        internal const short CB_ASCII_NAMES = 0x0004;

        /* Clipboard capabilities types */
        public const short CB_CAPSTYPE_GENERAL = 0x0001;
        /// <summary>
        /// The length value declared next to CB_CAPSTYPE_GENERAL, in the same short type.
        /// </summary>
        public const short CB_CAPSTYPE_GENERAL_LEN = 12;

        /* Clipboard capabilities flags */
        public const short CB_CAPS_VERSION_1 = 0x00000001;
        public const short CB_CAPS_VERSION_2 = 0x00000002;
        /// <summary>
        /// Has the same value, 0x2, as CB_CAPS_VERSION_2 two lines above. The eight-digit hex
        /// literals still fit in short, because the largest flag here is 0x20.
        /// </summary>
        internal const short CB_USE_LONG_FORMAT_NAMES = 0x00000002;
        internal const short CB_STREAM_FILECLIP_ENABLED = 0x00000004;
        internal const short CB_FILECLIP_NO_FILE_PATHS = 0x00000008;
        internal const short CB_CAN_LOCK_CLIPDATA = 0x00000010;
        /// <summary>
        /// The flag bits from 0x2 to 0x20 combine with |. For example, long format names plus
        /// stream file clipping is 0x2 | 0x4 = 0x6.
        /// </summary>
        internal const short CB_HUGE_FILE_SUPPORT_ENABLED = 0x00000020;

        /* File contents flags */
        public const short FILECONTENTS_SIZE = 0x00000001;
        /// <summary>
        /// SIZE and RANGE are the separate bits 1 and 2, both declared as short.
        /// </summary>
        public const short FILECONTENTS_RANGE = 0x00000002;

        /* File descriptor flags */
        public const uint FD_ATTRIBUTES = 0x00000004;
        /// <summary>
        /// Descriptor flags are not listed in bit order: FD_FILESIZE is 0x40 and FD_WRITESTIME is
        /// 0x20. Together with FD_ATTRIBUTES they give 0x4 | 0x40 | 0x20 = 0x64.
        /// </summary>
        public const uint FD_FILESIZE = 0x00000040;
        public const uint FD_WRITESTIME = 0x00000020;
        /// <summary>
        /// FD_SHOWPROGRESSUI is 0x4000, well above the other descriptor bits, so it never overlaps
        /// them in a combined mask.
        /// </summary>
        public const uint FD_SHOWPROGRESSUI = 0x00004000;

        /* File attributes */
        public const uint FILE_ATTRIBUTE_READONLY = 0x00000001;
        /// <summary>
        /// Attribute bits combine with |. A hidden read-only file is 0x1 | 0x2 = 0x3, and a
        /// read-only directory is 0x10 | 0x1 = 0x11.
        /// </summary>
        public const uint FILE_ATTRIBUTE_HIDDEN = 0x00000002;
        public const uint FILE_ATTRIBUTE_SYSTEM = 0x00000004;
        public const uint FILE_ATTRIBUTE_DIRECTORY = 0x00000010;
        public const uint FILE_ATTRIBUTE_ARCHIVE = 0x00000020;
        public const uint FILE_ATTRIBUTE_NORMAL = 0x00000080;

        /* BITMAPINFOHEADER */
        /* Compression Formats */
        internal const uint BI_RGB = 0x00000000;
        /// <summary>
        /// Compression values form an enumeration from 0 to 5, not bits. BI_RGB is 0, so a
        /// zero-initialized compression field reads as BI_RGB.
        /// </summary>
        internal const uint BI_RLE8 = 0x00000001;
        internal const uint BI_RLE4 = 0x00000002;
        internal const uint BI_BITFIELDS = 0x00000003;
        internal const uint BI_JPEG = 0x00000004;
        internal const uint BI_PNG = 0x00000005;

        /// <summary>
        /// Bool results are marshaled as I1, a one-byte C bool. Without it, .NET reads a four-byte
        /// Win32 BOOL, and stray upper bytes of the return register can turn false into true.
        /// EntryPoint must match the exported symbol exactly, while the C# method name can change
        /// freely. On macOS the runtime probes "DaldevelRdp" as libDaldevelRdp.dylib.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_check_event_handles", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAsAttribute(UnmanagedType.I1)]
        public static extern bool CheckEventHandles(IntPtr instance, IntPtr buffer);

        /// <summary>
        /// Takes no instance argument, unlike most entry points here. The delegate becomes a native
        /// function pointer that is only valid while the delegate object is reachable. Hold a
        /// reference to it for as long as native code may log; if the GC collects it, the next
        /// native call through that pointer crashes the process.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_configure_log_callback", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAsAttribute(UnmanagedType.I1)]
        public static extern bool ConfigureLogCallback(int wlogLevel, LogCallback fn);

        /// <summary>
        /// logPath and logName are raw pointers that the marshaler does not convert. The caller
        /// chooses the encoding, keeps the memory valid for at least the whole call, and frees it
        /// afterwards.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_configure_log_file", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAsAttribute(UnmanagedType.I1)]
        public static extern bool ConfigureLogFile(int wlogLevel, IntPtr logPath, IntPtr logName);

        /// <summary>
        /// Each byte array is pinned and passed as a pointer to its first byte, for the duration of
        /// the call only. No lengths are passed, so the native side has to find each end from the
        /// bytes themselves. The void return means any failure goes unreported.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_print_message", CallingConvention = CallingConvention.Cdecl)]
        public static extern void PrintMessage(
            byte[] tag,
            int level,
            uint line,
            byte[] file,
            byte[] function,
            byte[] message
        );

        /// <summary>
        /// A false result carries no reason by itself. GetLastError and GetLastNlaSspiError take
        /// the same instance pointer and return uint codes.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_connect", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAsAttribute(UnmanagedType.I1)]
        public static extern bool Connect(IntPtr instance);

        /// <summary>
        /// Same shape as Connect and Disconnect: the instance pointer goes in and a one-byte bool
        /// comes out.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_abort_connect", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAsAttribute(UnmanagedType.I1)]
        public static extern bool AbortConnect(IntPtr instance);

        /// <summary>
        /// Returns a raw pointer with no SafeHandle around it, so nothing releases it
        /// automatically. Ownership rests with the caller, and FreeInstance is the entry point that
        /// takes such a pointer back.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_new", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr CreateInstance();

        /// <summary>
        /// The one-byte bool result is marshaled the same way as Connect's.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_disconnect", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAsAttribute(UnmanagedType.I1)]
        public static extern bool Disconnect(IntPtr instance);

        /// <summary>
        /// IntPtr carries no notion of a freed target. Any copies of the pointer the caller still
        /// holds keep their old value after this call and must not be passed again.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_free", CallingConvention = CallingConvention.Cdecl)]
        public static extern void FreeInstance(IntPtr instance);

        /// <summary>
        /// Returns a uint code. GetLastErrorName, GetLastErrorString and GetLastErrorCategory
        /// further down each take a uint code and return a text pointer.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_get_last_error", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint GetLastError(IntPtr instance);

        /// <summary>
        /// A separate export from GetLastError that also returns a plain uint.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_get_nla_sspi_error", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint GetLastNlaSspiError(IntPtr instance);

        /// <summary>
        /// The void return means nothing tells the caller whether the drive was accepted. name and
        /// path are both caller-owned native strings.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_redirect_drive", CallingConvention = CallingConvention.Cdecl)]
        public static extern void RedirectDrive(IntPtr instance, IntPtr name, IntPtr path);

        /// <summary>
        /// This overload lets the marshaler copy the text. With no CharSet given, DllImport
        /// defaults to CharSet.Ansi, so the string becomes a temporary null-terminated 8-bit buffer
        /// that is freed after the call. That buffer is UTF-8 on non-Windows .NET and uses the ANSI
        /// code page on Windows. length is passed unchanged and is not derived from that buffer.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_send_clipboard_data", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SendClipboard(IntPtr instance, string text, int length);

        /// <summary>
        /// Shares its C# name with the overload above but binds a different export. Passing an
        /// IntPtr selects this overload, and the caller then owns the text buffer.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_send_clipboard_text", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SendClipboard(IntPtr instance, IntPtr text);

        /// <summary>
        /// x, y and flags go through as plain ints, with no range check on the managed side.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_send_cursor_event", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SendCursorEvent(IntPtr instance, int x, int y, int flags);

        /// <summary>
        /// Same signature as SendCursorEvent but bound to the _ex export, so the two are chosen
        /// only by method name.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_send_cursor_event_ex", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SendCursorEventEx(IntPtr instance, int x, int y, int flags);

        /// <summary>
        /// toggleStates is a 16-bit short, so only the low 16 bits of any wider state value reach
        /// native code.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_input_send_focus_in_event", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAsAttribute(UnmanagedType.I1)]
        public static extern bool SendFocusInEvent(IntPtr instance, short toggleStates);

        /// <summary>
        /// flags is an int and comes before the uint scancode.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_send_scancode", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SendScanCode(IntPtr instance, int flags, uint scancode);

        /// <summary>
        /// flags is a uint here, unlike the int flags of SendScanCode.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_input_send_synchronize_event", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAsAttribute(UnmanagedType.I1)]
        public static extern bool SendSynchronizeEvent(IntPtr instance, uint flags);

        /// <summary>
        /// Sends a single int with no down or up flag, unlike SendUnicodeEx below.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_send_unicode", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SendUnicode(IntPtr instance, int unicode);

        /// <summary>
        /// character is one UTF-16 code unit marshaled as U2. A character above U+FFFF needs two
        /// code units, so it cannot fit in a single value. down is a one-byte bool.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_send_unicode_ex", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SendUnicodeEx(
            IntPtr instance,
            [MarshalAsAttribute(UnmanagedType.U2)] ushort character,
            [MarshalAsAttribute(UnmanagedType.I1)] bool down
        );

        /// <summary>
        /// keycode is an int and down is a one-byte bool. SendKeyEvent has the same shape but binds
        /// a different export.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_send_vkcode", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SendVirtualKeyCode(
            IntPtr instance,
            int keycode,
            [MarshalAsAttribute(UnmanagedType.I1)] bool down
        );

        /// <summary>
        /// buffer is a raw pointer, and the marshaler neither copies nor pins what it points to. If
        /// it refers to managed memory, the caller must keep that memory pinned for as long as
        /// native code uses it.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_set_initial_buffer", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetInitialBuffer(IntPtr instance, IntPtr buffer);

        /// <summary>
        /// Arguments are matched by position. hostname, username, password and domain are four
        /// adjacent IntPtr values, so swapping any two still compiles and only fails at run time.
        /// width and height come before color_depth and port.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_set_connection_info", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAsAttribute(UnmanagedType.I1)]
        public static extern bool SetConnectionInfo(
            IntPtr instance,
            IntPtr hostname,
            IntPtr username,
            IntPtr password,
            IntPtr domain,
            uint width,
            uint height,
            uint color_depth,
            uint port,
            int codecLevel
        );

        /// <summary>
        /// Overload without width and height, chosen by argument count and bound to the separate
        /// _ex export. SetDesktopWidth and SetDesktopHeight below take those two values
        /// individually.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_set_connection_info_ex", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAsAttribute(UnmanagedType.I1)]
        public static extern bool SetConnectionInfo(
            IntPtr instance,
            IntPtr hostname,
            IntPtr username,
            IntPtr password,
            IntPtr domain,
            uint color_depth,
            uint port,
            int codecLevel
        );

        /// <summary>
        /// Returns a uint rather than a bool, so its result cannot be tested the way the bool
        /// setters' results are.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_set_desktop_width", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint SetDesktopWidth(IntPtr instance, uint desktopWidth);

        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_set_desktop_height", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint SetDesktopHeight(IntPtr instance, uint desktopHeight);

        /// <summary>
        /// Three independent one-byte bools in the order TLS, NLA, RDP. The managed side does not
        /// check that any of them is true.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_set_security_info", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetSecurityInfo(
            IntPtr instance,
            [MarshalAsAttribute(UnmanagedType.I1)] bool useTLS,
            [MarshalAsAttribute(UnmanagedType.I1)] bool useNLA,
            [MarshalAsAttribute(UnmanagedType.I1)] bool useRDP
        );

        /// <summary>
        /// clientHostname is a caller-owned pointer, and the result is a one-byte bool.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_set_client_hostname", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAsAttribute(UnmanagedType.I1)]
        public static extern bool SetClientHostname(IntPtr instance, IntPtr clientHostname);

        /// <summary>
        /// Two one-byte bools, with console mode first and restricted admin mode second.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_set_console_mode", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetConsoleMode(
            IntPtr instance,
            [MarshalAsAttribute(UnmanagedType.I1)] bool useConsoleMode,
            [MarshalAsAttribute(UnmanagedType.I1)] bool useRestrictedAdminMode
        );

        /// <summary>
        /// The argument order differs from SetConnectionInfo. Here port follows hostname directly,
        /// then come username, password and domain, then the three transport bools. A call written
        /// in SetConnectionInfo's order would still compile if the port value were placed wrongly.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_set_gateway_settings", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAsAttribute(UnmanagedType.I1)]
        public static extern bool SetGatewaySettings(
            IntPtr instance,
            IntPtr hostname,
            uint port,
            IntPtr username,
            IntPtr password,
            IntPtr domain,
            [MarshalAsAttribute(UnmanagedType.I1)] bool bypassLocal,
            [MarshalAsAttribute(UnmanagedType.I1)] bool httpTransport,
            [MarshalAsAttribute(UnmanagedType.I1)] bool rpcTransport
        );

        /// <summary>
        /// pcb is passed as a raw pointer with no conversion.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_set_hyperv_info", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetHyperVInfo(IntPtr instance, IntPtr pcb);

        /// <summary>
        /// layoutID is an int here, while freerdp_keyboard_get_layout_name_from_id takes a uint. An
        /// id with the top bit set turns negative when cast to int, but the same 32 bits are
        /// passed.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_set_keyboard_layout", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetKeyboardLayout(IntPtr instance, int layoutID);

        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_set_load_balance_info", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetLoadBalanceInfo(IntPtr instance, IntPtr info);

        /// <summary>
        /// redirectSound is an int rather than a bool, so it can carry more than two states.
        /// redirectCapture is a one-byte bool.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_set_redirect_audio", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetRedirectAudio(
            IntPtr instance,
            int redirectSound,
            [MarshalAsAttribute(UnmanagedType.I1)] bool redirectCapture
        );

        /// <summary>
        /// The delegate becomes a native function pointer that is valid only while the delegate is
        /// reachable. Keep it in a field that lives as long as the instance can raise the callback.
        /// Native code invokes it on whatever thread that code is running on.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_set_on_channel_connected", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetOnChannelConnected(IntPtr instance, ChannelConnectedCallback fn);

        /// <summary>
        /// Follows the same delegate lifetime rule as SetOnChannelConnected.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_set_on_channel_disconnected", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetOnChannelDisconnected(IntPtr instance, ChannelDisconnectedCallback fn);

        /// <summary>
        /// The AuthenticateCallback type also serves SetOnGatewayAuthenticate, so one delegate type
        /// must fit both registrations.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_set_on_authenticate", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetOnAuthenticate(IntPtr instance, AuthenticateCallback fn);

        /// <summary>
        /// The delegate must stay reachable for as long as clipboard updates can arrive.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_set_on_clipboard_update", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetOnClipboardUpdate(IntPtr instance, ClipboardUpdateCallback fn);

        /// <summary>
        /// Registers four delegates in one call, and each must stay reachable on its own. Keeping
        /// only one of them alive does not protect the other three.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_set_on_cursor_notifications", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetOnCursorNotifications(
            IntPtr instance,
            NewCursorCallback newCursor,
            FreeCursorCallback freeCursor,
            SetCursorCallback setCursor,
            DefaultCursorCallback defaultCursor
        );

        /// <summary>
        /// Follows the same delegate lifetime rule as the other callback setters.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_set_on_error", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetOnError(IntPtr instance, ErrorCallback fn);

        /// <summary>
        /// Uses the same delegate type as SetOnAuthenticate but binds a separate export, so each
        /// registration needs its own live reference.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_set_on_gateway_authenticate", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetOnGatewayAuthenticate(IntPtr instance, AuthenticateCallback fn);

        /// <summary>
        /// The callback runs on a native thread. Any work it hands to UI code has to be marshaled
        /// to that code's own thread.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_set_on_region_updated", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetOnRegionUpdated(IntPtr instance, RegionUpdatedCallback callback);

        /// <summary>
        /// The delegate must stay reachable for as long as size changes can be reported.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_set_on_desktop_size_changed", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetOnDesktopSizeChanged(IntPtr instance, DesktopSizeChangedCallback callback);

        /// <summary>
        /// Takes a VerifyCertificateCallback, while the X509 variant below takes a different
        /// delegate type.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_set_on_verify_certificate", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetOnVerifyCertificate(IntPtr instance, VerifyCertificateCallback fn);

        /// <summary>
        /// A separate registration from SetOnVerifyCertificate, with its own delegate type and
        /// lifetime.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_set_on_verify_x509_certificate", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetOnVerifyX509Certificate(IntPtr instance, VerifyX509CertificateCallback fn);

        /// <summary>
        /// Follows the same delegate lifetime rule as the other setters.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_set_on_logon_error_info", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetOnLogonErrorInfo(IntPtr instance, LogonErrorInfoCallback fn);

        /// <summary>
        /// Follows the same delegate lifetime rule, with the delegate type name used exactly as
        /// declared.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_set_on_gateway_message", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetOnGatewayMessage(IntPtr instance, PresentGatewayMesssageCallback fn);

        /// <summary>
        /// Named SetPaths in C# but bound to the set_data_directory export. It takes a single home
        /// pointer and returns a one-byte bool.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_set_data_directory", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAsAttribute(UnmanagedType.I1)]
        public static extern bool SetPaths(IntPtr instance, IntPtr home);

        /// <summary>
        /// A single one-byte bool and no result.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_set_support_display_control", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetSupportDisplayControl(
            IntPtr instance, [MarshalAsAttribute(UnmanagedType.I1)] bool supportDisplayControl
        );

        /// <summary>
        /// Unlike SetSupportDisplayControl above, this setter returns a one-byte bool.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_set_dynamic_resolution_update", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAsAttribute(UnmanagedType.I1)]
        public static extern bool SetDynamicResolutionUpdate(
            IntPtr instance, [MarshalAsAttribute(UnmanagedType.I1)] bool dynamicResolutionUpdate
        );

        /// <summary>
        /// connectionType is a plain uint, and this class defines no constants for it.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_set_network_connection_type", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetNetworkConnectionType(IntPtr instance, uint connectionType);

        /// <summary>
        /// Seven one-byte bools matched purely by position. Reordering the C# parameters silently
        /// changes which setting each value reaches.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_set_performance_flags", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetPerformanceFlags(
            IntPtr instance,
            [MarshalAsAttribute(UnmanagedType.I1)] bool disableWallpaper,
            [MarshalAsAttribute(UnmanagedType.I1)] bool allowFontSmoothing,
            [MarshalAsAttribute(UnmanagedType.I1)] bool allowDesktopComposition,
            [MarshalAsAttribute(UnmanagedType.I1)] bool bitmapCacheEnabled,
            [MarshalAsAttribute(UnmanagedType.I1)] bool disableFullWindowDrag,
            [MarshalAsAttribute(UnmanagedType.I1)] bool disableMenuAnims,
            [MarshalAsAttribute(UnmanagedType.I1)] bool disableThemes
        );

        /// <summary>
        /// qualityMode is a ushort marshaled as U2, so the full range from 0 to 65535 crosses
        /// unchanged.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_set_audio_quality_mode", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetAudioQualityMode(
            IntPtr instance, [MarshalAsAttribute(UnmanagedType.U2)] ushort qualityMode
        );

        /// <summary>
        /// formatTag is marshaled as U2, the same way as qualityMode above.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_set_audio_format", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetAudioFormat(
            IntPtr instance, [MarshalAsAttribute(UnmanagedType.U2)] ushort formatTag
        );

        /// <summary>
        /// subsystem is a caller-owned native string pointer.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_set_audio_subsystem", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetAudioSubSystem(IntPtr instance, IntPtr subsystem);

        /// <summary>
        /// The redirect setters that follow each take one one-byte bool and return nothing, so the
        /// caller gets no confirmation.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_set_redirect_all_drives", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetRedirectAllDrives(
            IntPtr instance, [MarshalAsAttribute(UnmanagedType.I1)] bool redirect
        );

        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_set_redirect_clipboard", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetRedirectClipboard(
            IntPtr instance, [MarshalAsAttribute(UnmanagedType.I1)] bool redirectClipboard
        );

        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_set_redirect_home_drive", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetRedirectHomeDrive(
            IntPtr instance, [MarshalAsAttribute(UnmanagedType.I1)] bool redirect
        );

        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_set_redirect_smartcards", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetRedirectSmartCards(
            IntPtr instance, [MarshalAsAttribute(UnmanagedType.I1)] bool redirect
        );

        /// <summary>
        /// Two uint factors, desktop first and device second. They are adjacent and share a type,
        /// so swapping them still compiles.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_set_scale_factor", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetScaleFactor(
            IntPtr instance, uint desktopScaleFactor, uint deviceScaleFactor
        );

        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_set_smart_sizing", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetSmartSizing(
            IntPtr instance, [MarshalAsAttribute(UnmanagedType.I1)] bool smartSizing
        );

        /// <summary>
        /// value is a uint passed through unchanged.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_set_tcpacktimeout", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetTcpAckTimeout(IntPtr instance, uint value);

        /// <summary>
        /// name and value are both raw, caller-owned pointers, and a one-byte bool reports the
        /// result.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_set_value_for_name", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAsAttribute(UnmanagedType.I1)]
        public static extern bool SetValueForName(IntPtr instance, IntPtr name, IntPtr value);

        /* Connection Status */
        [DllImport("DaldevelRdp", EntryPoint = "csharp_shall_disconnect", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAsAttribute(UnmanagedType.I1)]
        public static extern bool ShallDisconnect(IntPtr instance);

        /// <summary>
        /// Takes only the instance pointer and returns nothing.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_sync_toggle_keys", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SyncToggleKeys(IntPtr instance);

        /// <summary>
        /// Returns an int, not a bool, and this signature has no timeout argument.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_waitforsingleobject", CallingConvention = CallingConvention.Cdecl)]
        public static extern int WaitForSingleObject(IntPtr instance);

        /// <summary>
        /// channelNames is a single pointer, so the caller builds whatever layout lies behind it.
        /// The result is an int.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_create_virtual_channels", CallingConvention = CallingConvention.Cdecl)]
        public static extern int CreateVirtualChannels(IntPtr instance, IntPtr channelNames);

        /// <summary>
        /// message is marshaled as a BSTR, a temporary length-prefixed UTF-16 copy that is
        /// allocated for the call and freed after it returns. size is passed separately and is not
        /// derived from the string.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_channel_write", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint VirtualChannelWrite(
            IntPtr instance,
            IntPtr channelName,
            [MarshalAs(UnmanagedType.BStr)] string message,
            int size
        );

        /// <summary>
        /// Takes no channel name, unlike VirtualChannelWrite. The delegate must stay reachable for
        /// as long as data can arrive, and the result is a uint.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_channel_set_on_received_data", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint SetOnChannelReceivedData(
            IntPtr instance,
            ChannelReceivedDataCallback callback
        );

        /// <summary>
        /// Takes no instance argument, only the two uint values.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_get_scancode_from_vk", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint GetScanCodeFromVK(
            uint keycode,
            uint keyboardType
        );

        /// <summary>
        /// Takes no instance argument, like GetScanCodeFromVK above.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_get_vk_from_keycode", CallingConvention = CallingConvention.Cdecl)]
        public static extern uint GetVKFromKeyCode(
            uint keycode,
            uint flags
        );

        /// <summary>
        /// Named SendKeyEvent but bound to the send_input export. It has the same int keycode and
        /// one-byte down shape as SendVirtualKeyCode.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_send_input", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SendKeyEvent(
            IntPtr instance,
            int keycode,
            [MarshalAsAttribute(UnmanagedType.I1)] bool down
        );

        /// <summary>
        /// Two uint sizes, width first, with a one-byte bool result.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_send_monitor_layout", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAsAttribute(UnmanagedType.I1)]
        public static extern bool SendMonitorLayout(
            IntPtr instance, uint targetWidth, uint targetHeight
        );

        /// <summary>
        /// shell is a caller-owned pointer, and the void return reports nothing.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_set_alternate_shell", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetAlternateShell(IntPtr instance, IntPtr shell);

        /// <summary>
        /// directory is a caller-owned pointer, passed the same way as shell.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_set_shell_working_directory", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetShellWorkingDirectory(IntPtr instance, IntPtr directory);

        /// <summary>
        /// Identified by name only, with no instance argument. size is a signed int, so no value
        /// above int.MaxValue can be requested.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_create_shared_buffer", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAsAttribute(UnmanagedType.I1)]
        public static extern bool CreateSharedBuffer(IntPtr name, int size);

        /// <summary>
        /// Takes the same kind of name pointer as CreateSharedBuffer, with no size argument.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_destroy_shared_buffer", CallingConvention = CallingConvention.Cdecl)]
        public static extern void DestroySharedBuffer(IntPtr name);

        /// <summary>
        /// A single one-byte bool, following the pattern of the other redirect setters.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_set_redirect_printers", CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetRedirectPrinters(
            IntPtr instance, [MarshalAsAttribute(UnmanagedType.I1)] bool redirect
        );

        /* Free allocated memory for structs */
        [DllImport("DaldevelRdp", EntryPoint = "csharp_deallocate", CallingConvention = CallingConvention.Cdecl)]
        public static extern void Deallocate(IntPtr instance);

        /* Splits PerformanceFlags */
        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_performance_flags_split", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void SplitPerformanceFlags(IntPtr instance);

        /* Pen/Touch device handling */

        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_client_handle_touch", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAsAttribute(UnmanagedType.I1)]
        internal static extern bool HandleTouch(IntPtr handle, uint flags, uint finger, uint pressure, int x, int y);

        /// <summary>
        /// maxPressure is a double, matching the double pressure argument of the HandlePenPressure
        /// variants. deviceId is the int that the other pen calls take.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_register_pen", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAsAttribute(UnmanagedType.I1)]
        internal static extern bool RegisterPen(IntPtr instance, uint flags, int deviceId, double maxPressure);

        /// <summary>
        /// Returns a one-byte bool for an int deviceId.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_is_pen", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAsAttribute(UnmanagedType.I1)]
        internal static extern bool IsPen(IntPtr instance, int deviceId);

        /// <summary>
        /// Takes only the instance pointer, with no deviceId.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_pen_cancel_all", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAsAttribute(UnmanagedType.I1)]
        internal static extern bool PenCancelAll(IntPtr instance);

        /// <summary>
        /// Carries position only. Each later variant adds pressure (double), rotation (uint), tiltx
        /// and tilty (int), in that fixed order, giving sixteen variants including this one. Call
        /// the variant whose name lists exactly the values being sent, because each binds a
        /// different export.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_handle_pen", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAsAttribute(UnmanagedType.I1)]
        public static extern bool HandlePen(IntPtr instance, uint flags, int deviceId, int x, int y);

        /// <summary>
        /// pressure is an 8-byte C double passed by value.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_handle_pen_pressure", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAsAttribute(UnmanagedType.I1)]
        public static extern bool HandlePenPressure(IntPtr instance, uint flags, int deviceId, int x, int y, double pressure);

        /// <summary>
        /// rotation is a uint and cannot be negative, while the tilt values below are ints and can
        /// be.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_handle_pen_rotation", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAsAttribute(UnmanagedType.I1)]
        public static extern bool HandlePenRotation(IntPtr instance, uint flags, int deviceId, int x, int y, uint rotation);

        /// <summary>
        /// tiltx is an int that follows x and y.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_handle_pen_tiltx", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAsAttribute(UnmanagedType.I1)]
        public static extern bool HandlePenTiltX(IntPtr instance, uint flags, int deviceId, int x, int y, int tiltx);

        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_handle_pen_tilty", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAsAttribute(UnmanagedType.I1)]
        public static extern bool HandlePenTiltY(IntPtr instance, uint flags, int deviceId, int x, int y, int tilty);

        /// <summary>
        /// Two-value combinations start here and keep the order pressure, rotation, tiltx, tilty.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_handle_pen_pressure_rotation", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAsAttribute(UnmanagedType.I1)]
        public static extern bool HandlePenPressureRotation(IntPtr instance, uint flags, int deviceId, int x, int y, double pressure, uint rotation);

        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_handle_pen_pressure_tiltx", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAsAttribute(UnmanagedType.I1)]
        public static extern bool HandlePenPressureTiltX(IntPtr instance, uint flags, int deviceId, int x, int y, double pressure, int tiltx);

        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_handle_pen_pressure_tilty", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAsAttribute(UnmanagedType.I1)]
        public static extern bool HandlePenPressureTiltY(IntPtr instance, uint flags, int deviceId, int x, int y, double pressure, int tilty);

        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_handle_pen_rotation_tiltx", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAsAttribute(UnmanagedType.I1)]
        public static extern bool HandlePenRotationTiltX(IntPtr instance, uint flags, int deviceId, int x, int y, uint rotation, int tiltx);

        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_handle_pen_rotation_tilty", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAsAttribute(UnmanagedType.I1)]
        public static extern bool HandlePenRotationTiltY(IntPtr instance, uint flags, int deviceId, int x, int y, uint rotation, int tilty);

        /// <summary>
        /// Tilt-only pair, with tiltx before tilty.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_handle_pen_tiltx_tilty", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAsAttribute(UnmanagedType.I1)]
        public static extern bool HandlePenTiltXTiltY(IntPtr instance, uint flags, int deviceId, int x, int y, int tiltx, int tilty);

        /// <summary>
        /// Three-value combinations start here, still in the order pressure, rotation, tiltx,
        /// tilty.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_handle_pen_pressure_rotation_tiltx", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAsAttribute(UnmanagedType.I1)]
        public static extern bool HandlePenPressureRotationTiltX(IntPtr instance, uint flags, int deviceId, int x, int y, double pressure, uint rotation, int tiltx);

        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_handle_pen_pressure_rotation_tilty", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAsAttribute(UnmanagedType.I1)]
        public static extern bool HandlePenPressureRotationTiltY(IntPtr instance, uint flags, int deviceId, int x, int y, double pressure, uint rotation, int tilty);

        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_handle_pen_pressure_tiltx_tilty", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAsAttribute(UnmanagedType.I1)]
        public static extern bool HandlePenPressureTiltXTiltY(IntPtr instance, uint flags, int deviceId, int x, int y, double pressure, int tiltx, int tilty);

        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_handle_pen_rotation_tiltx_tilty", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAsAttribute(UnmanagedType.I1)]
        public static extern bool HandlePenRotationTiltXTiltY(IntPtr instance, uint flags, int deviceId, int x, int y, uint rotation, int tiltx, int tilty);

        /// <summary>
        /// All four optional values, in the same order as every smaller variant.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "csharp_freerdp_handle_pen_pressure_rotation_tiltx_tilty", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAsAttribute(UnmanagedType.I1)]
        public static extern bool HandlePenPressureRotationTiltXTiltY(IntPtr instance, uint flags, int deviceId, int x, int y, double pressure, uint rotation, int tiltx, int tilty);


        /* Keyboard */

        [DllImport("DaldevelRdp", EntryPoint = "freerdp_keyboard_layouts_free", CallingConvention = CallingConvention.Cdecl)]
        internal static extern void freerdp_keyboard_layouts_free(IntPtr layouts, nuint count);

        /// <summary>
        /// count is passed by reference, so the native side receives its address and can write a
        /// value back. nuint is pointer-sized like C size_t. The IntPtr return and the nuint count
        /// have the same types as the two parameters of freerdp_keyboard_layouts_free above.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "freerdp_keyboard_get_layouts", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr freerdp_keyboard_get_layouts(
            uint types,
            ref nuint count
        );

        /// <summary>
        /// Declaring this return as string would make the marshaler free the native memory with
        /// CoTaskMemFree. Keeping it as IntPtr leaves that memory alone, and the text is read with
        /// a Marshal.PtrToString method.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "freerdp_keyboard_get_layout_name_from_id", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr freerdp_keyboard_get_layout_name_from_id(uint keyboardLayoutId);

        /// <summary>
        /// The reverse lookup takes a caller-owned name pointer and returns a uint id.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "freerdp_keyboard_get_layout_id_from_name", CallingConvention = CallingConvention.Cdecl)]
        internal static extern uint freerdp_keyboard_get_layout_id_from_name(IntPtr name);

        /// <summary>
        /// Returns a text pointer that is kept as IntPtr for the same reason as the layout name
        /// lookup.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "freerdp_keyboard_scancode_name", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr freerdp_keyboard_scancode_name(uint scancode);

        /// <summary>
        /// The error-text lookups below each take a uint code and return an IntPtr that the
        /// marshaler neither copies nor frees.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "freerdp_get_last_error_name", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr GetLastErrorName(uint code);

        /// <summary>
        /// Follows the same uint in, IntPtr out pattern as GetLastErrorName.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "freerdp_get_last_error_string", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr GetLastErrorString(uint code);

        /// <summary>
        /// Follows the same uint in, IntPtr out pattern as GetLastErrorName.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "freerdp_get_last_error_category", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr GetLastErrorCategory(uint code);

        /// <summary>
        /// Takes a uint type and returns a text pointer that is left unfreed by the marshaler.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "freerdp_get_logon_error_info_type", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr GetLogonErrorInfoType(uint type);

        /// <summary>
        /// Takes a uint data value and follows the same IntPtr-return pattern as
        /// GetLogonErrorInfoType.
        /// </summary>
        [DllImport("DaldevelRdp", EntryPoint = "freerdp_get_logon_error_info_data", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr GetLogonErrorInfoData(uint data);
    }
}
