/*
 * Wraps a native RDP client library in static methods, each forwarding to a matching `Ffi` entry
 * point. `CreateInstance` returns an opaque `nint` handle, which is the first argument of every
 * per-connection method and is finally given to `FreeInstance`. Each string argument is turned
 * into a `CString` inside a `using` block, so it is disposed as soon as the native call returns.
 * Methods that take credentials first pass the username and domain through `Credentials.Parse`,
 * and only its results reach native code. The class also holds error-code constants grouped by
 * class, plus instance fields for callback delegates and a clipboard channel.
 */
using System;
using System.Resources;

namespace Daldevel.Rdp.Native;
#pragma warning disable IL2070
public partial class NativeRdp : IDisposable {
    /// <summary>
    /// A public `const` is copied into every assembly that reads it when that assembly is built, so
    /// changing this value needs those assemblies rebuilt too.
    /// </summary>
    public const string LibName = "DaldevelRdp";
    private const string Tag = "Daldevel.Rdp";
    /// <summary>
    /// Nullable, so any code reading it must allow for it not having been assigned yet.
    /// </summary>
    private Cliprdr? clipboardChannel;

    /// <summary>
    /// The error constants come in classes. Each class has a `SUCCESS` code of zero and a `NONE`
    /// code of 0xFFFFFFFF, which is `uint.MaxValue` (4294967295).
    /// </summary>
    private const uint FREERDP_ERROR_BASE = 0x00000000U;


    /// <summary>
    /// The base class value is zero, the same as its own `SUCCESS` code, so a zero alone does not
    /// tell the class from a success code.
    /// </summary>
    private const uint FREERDP_ERROR_ERRBASE_CLASS = 0x00000000U;
    private const uint ERRBASE_SUCCESS = 0x00000000U;
    private const uint ERRBASE_NONE = 0xFFFFFFFFU;

    private const uint FREERDP_ERROR_SUCCESS = 0x00000000U;
    private const uint FREERDP_ERROR_NONE = 0xFFFFFFFFU;


    /** Errors reported in the errorInfo field of the RDP Disconnect PDU */
    private const uint FREERDP_ERROR_ERRINFO_CLASS = 0x00000001U;
    /// <summary>
    /// The `errinfo` class value is 1. Its `SUCCESS` and `NONE` codes repeat the base pair, 0 and
    /// 0xFFFFFFFF, so these two values read the same in every class.
    /// </summary>
    private const uint ERRINFO_SUCCESS = 0x00000000U;
    private const uint ERRINFO_NONE = 0xFFFFFFFFU;

    /// <summary>
    /// Disconnect reasons start at 1 and mostly rise by one. The table does not run without gaps,
    /// though: 0x8 does not appear between 0x7 and 0x9.
    /// </summary>
    private const uint ERRINFO_RPC_INITIATED_DISCONNECT = 0x00000001U;
    /**
     * The session was disconnected because an administrative tool on the server
     * terminated the session.
     */
    private const uint ERRINFO_RPC_INITIATED_LOGOFF = 0x00000002U;
    /**
     * The session was disconnected because the idle timeout specified via the
     * SessionTimeoutPolicy server policy (plus one minute) was exceeded, and the
     * client did not send any input.
     */
    private const uint ERRINFO_IDLE_TIMEOUT = 0x00000003U;
    /**
     * The session was disconnected because the logon timeout specified via the
     * SessionTimeoutPolicy server policy (plus one minute) was exceeded.
     */
    private const uint ERRINFO_LOGON_TIMEOUT = 0x00000004U;
    /**
     * The session was disconnected because the same user logged on to a different
     * session owned by the client or the administrator terminated the session via
     * an administrative tool.
     */
    private const uint ERRINFO_DISCONNECTED_BY_OTHER_CONNECTION = 0x00000005U;
    /** The session was disconnected because the server ran out of memory. */
    private const uint ERRINFO_OUT_OF_MEMORY = 0x00000006U;
    /**
     * The session was disconnected because the server denied the connection.
     */
    private const uint ERRINFO_SERVER_DENIED_CONNECTION = 0x00000007U;
    /**
     * The session was disconnected because the server denied the connection for
     * security reasons.
     */
    private const uint ERRINFO_SERVER_INSUFFICIENT_PRIVILEGES = 0x00000009U;
    /// <summary>
    /// Codes with no doc comment are known here only by their names; the value is all the code
    /// defines for them.
    /// </summary>
    private const uint ERRINFO_SERVER_FRESH_CREDENTIALS_REQUIRED = 0x0000000AU;
    private const uint ERRINFO_RPC_INITIATED_DISCONNECT_BY_USER = 0x0000000BU;
    /**
     * The session was disconnected because the user signed off the
     * Terminal Services session.
     */
    private const uint ERRINFO_LOGOFF_BY_USER = 0x0000000CU;
    /// <summary>
    /// 0xF to 0x12 and 0x17 to 0x18 form two short runs, with 0x13 to 0x16 absent between them.
    /// </summary>
    private const uint ERRINFO_CLOSE_STACK_ON_DRIVER_NOT_READY = 0x0000000FU;
    private const uint ERRINFO_SERVER_DWM_CRASH = 0x00000010U;
    private const uint ERRINFO_CLOSE_STACK_ON_DRIVER_FAILURE = 0x00000011U;
    private const uint ERRINFO_CLOSE_STACK_ON_DRIVER_IFACE_FAILURE = 0x00000012U;
    private const uint ERRINFO_SERVER_WINLOGON_CRASH = 0x00000017U;
    private const uint ERRINFO_SERVER_CSRSS_CRASH = 0x00000018U;
    /// <summary>
    /// The `LICENSE_` codes fill 0x100 to 0x10A without a gap, eleven values in all.
    /// </summary>
    private const uint ERRINFO_LICENSE_INTERNAL = 0x00000100U;
    private const uint ERRINFO_LICENSE_NO_LICENSE_SERVER = 0x00000101U;
    private const uint ERRINFO_LICENSE_NO_LICENSE = 0x00000102U;
    private const uint ERRINFO_LICENSE_BAD_CLIENT_MSG = 0x00000103U;
    private const uint ERRINFO_LICENSE_HWID_DOESNT_MATCH_LICENSE = 0x00000104U;
    private const uint ERRINFO_LICENSE_BAD_CLIENT_LICENSE = 0x00000105U;
    private const uint ERRINFO_LICENSE_CANT_FINISH_PROTOCOL = 0x00000106U;
    private const uint ERRINFO_LICENSE_CLIENT_ENDED_PROTOCOL = 0x00000107U;
    private const uint ERRINFO_LICENSE_BAD_CLIENT_ENCRYPTION = 0x00000108U;
    private const uint ERRINFO_LICENSE_CANT_UPGRADE_LICENSE = 0x00000109U;
    private const uint ERRINFO_LICENSE_NO_REMOTE_CONNECTIONS = 0x0000010AU;
    /// <summary>
    /// The `CB_` codes are hexadecimal, so 0x409 (1033) is followed by 0x410 (1040), not by the
    /// next decimal number. Keep the hex form when adding to this group.
    /// </summary>
    private const uint ERRINFO_CB_DESTINATION_NOT_FOUND = 0x00000400U;
    private const uint ERRINFO_CB_LOADING_DESTINATION = 0x00000402U;
    private const uint ERRINFO_CB_REDIRECTING_TO_DESTINATION = 0x00000404U;
    private const uint ERRINFO_CB_SESSION_ONLINE_VM_WAKE = 0x00000405U;
    private const uint ERRINFO_CB_SESSION_ONLINE_VM_BOOT = 0x00000406U;
    private const uint ERRINFO_CB_SESSION_ONLINE_VM_NO_DNS = 0x00000407U;
    private const uint ERRINFO_CB_DESTINATION_POOL_NOT_FREE = 0x00000408U;
    private const uint ERRINFO_CB_CONNECTION_CANCELLED = 0x00000409U;
    private const uint ERRINFO_CB_CONNECTION_ERROR_INVALID_SETTINGS = 0x00000410U;
    private const uint ERRINFO_CB_SESSION_ONLINE_VM_BOOT_TIMEOUT = 0x00000411U;
    private const uint ERRINFO_CB_SESSION_ONLINE_VM_SESSMON_FAILED = 0x00000412U;
    /// <summary>
    /// From 0x10C9 upward the codes are named after the PDU or data structure they relate to. The
    /// values skip in places, for example from 0x10CB to 0x10CD.
    /// </summary>
    private const uint ERRINFO_UNKNOWN_DATA_PDU_TYPE = 0x000010C9U;
    private const uint ERRINFO_UNKNOWN_PDU_TYPE = 0x000010CAU;
    private const uint ERRINFO_DATA_PDU_SEQUENCE = 0x000010CBU;
    private const uint ERRINFO_CONTROL_PDU_SEQUENCE = 0x000010CDU;
    private const uint ERRINFO_INVALID_CONTROL_PDU_ACTION = 0x000010CEU;
    private const uint ERRINFO_INVALID_INPUT_PDU_TYPE = 0x000010CFU;
    private const uint ERRINFO_INVALID_INPUT_PDU_MOUSE = 0x000010D0U;
    private const uint ERRINFO_INVALID_REFRESH_RECT_PDU = 0x000010D1U;
    private const uint ERRINFO_CREATE_USER_DATA_FAILED = 0x000010D2U;
    private const uint ERRINFO_CONNECT_FAILED = 0x000010D3U;
    private const uint ERRINFO_CONFIRM_ACTIVE_HAS_WRONG_SHAREID = 0x000010D4U;
    private const uint ERRINFO_CONFIRM_ACTIVE_HAS_WRONG_ORIGINATOR = 0x000010D5U;
    /// <summary>
    /// Values from 0x10D6 to 0x10D9 are not defined between the confirm-active and persistent-key
    /// codes.
    /// </summary>
    private const uint ERRINFO_PERSISTENT_KEY_PDU_BAD_LENGTH = 0x000010DAU;
    private const uint ERRINFO_PERSISTENT_KEY_PDU_ILLEGAL_FIRST = 0x000010DBU;
    private const uint ERRINFO_PERSISTENT_KEY_PDU_TOO_MANY_TOTAL_KEYS = 0x000010DCU;
    private const uint ERRINFO_PERSISTENT_KEY_PDU_TOO_MANY_CACHE_KEYS = 0x000010DDU;
    private const uint ERRINFO_INPUT_PDU_BAD_LENGTH = 0x000010DEU;
    private const uint ERRINFO_BITMAP_CACHE_ERROR_PDU_BAD_LENGTH = 0x000010DFU;
    /// <summary>
    /// The unnumbered `SECURITY_DATA_TOO_SHORT` sits at 0x10E0, apart from its numbered siblings
    /// further down.
    /// </summary>
    private const uint ERRINFO_SECURITY_DATA_TOO_SHORT = 0x000010E0U;
    private const uint ERRINFO_VCHANNEL_DATA_TOO_SHORT = 0x000010E1U;
    private const uint ERRINFO_SHARE_DATA_TOO_SHORT = 0x000010E2U;
    private const uint ERRINFO_BAD_SUPPRESS_OUTPUT_PDU = 0x000010E3U;
    private const uint ERRINFO_CONFIRM_ACTIVE_PDU_TOO_SHORT = 0x000010E5U;
    private const uint ERRINFO_CAPABILITY_SET_TOO_SMALL = 0x000010E7U;
    private const uint ERRINFO_CAPABILITY_SET_TOO_LARGE = 0x000010E8U;
    private const uint ERRINFO_NO_CURSOR_CACHE = 0x000010E9U;
    private const uint ERRINFO_BAD_CAPABILITIES = 0x000010EAU;
    private const uint ERRINFO_VIRTUAL_CHANNEL_DECOMPRESSION = 0x000010ECU;
    private const uint ERRINFO_INVALID_VC_COMPRESSION_TYPE = 0x000010EDU;
    private const uint ERRINFO_INVALID_CHANNEL_ID = 0x000010EFU;
    private const uint ERRINFO_VCHANNELS_TOO_MANY = 0x000010F0U;
    private const uint ERRINFO_REMOTEAPP_NOT_ENABLED = 0x000010F3U;
    private const uint ERRINFO_CACHE_CAP_NOT_SET = 0x000010F4U;
    private const uint ERRINFO_BITMAP_CACHE_ERROR_PDU_BAD_LENGTH2 = 0x000010F5U;
    private const uint ERRINFO_OFFSCREEN_CACHE_ERROR_PDU_BAD_LENGTH = 0x000010F6U;
    private const uint ERRINFO_DRAWNINEGRID_CACHE_ERROR_PDU_BAD_LENGTH = 0x000010F7U;
    private const uint ERRINFO_GDIPLUS_PDU_BAD_LENGTH = 0x000010F8U;
    /// <summary>
    /// For the numbered `SECURITY_DATA_TOO_SHORT` codes, suffix n maps to 0x1110 + n - 1. For
    /// example, 2 gives 0x1111 and 23 gives 0x1126.
    /// </summary>
    private const uint ERRINFO_SECURITY_DATA_TOO_SHORT2 = 0x00001111U;
    private const uint ERRINFO_SECURITY_DATA_TOO_SHORT3 = 0x00001112U;
    private const uint ERRINFO_SECURITY_DATA_TOO_SHORT4 = 0x00001113U;
    private const uint ERRINFO_SECURITY_DATA_TOO_SHORT5 = 0x00001114U;
    private const uint ERRINFO_SECURITY_DATA_TOO_SHORT6 = 0x00001115U;
    private const uint ERRINFO_SECURITY_DATA_TOO_SHORT7 = 0x00001116U;
    private const uint ERRINFO_SECURITY_DATA_TOO_SHORT8 = 0x00001117U;
    private const uint ERRINFO_SECURITY_DATA_TOO_SHORT9 = 0x00001118U;
    private const uint ERRINFO_SECURITY_DATA_TOO_SHORT10 = 0x00001119U;
    private const uint ERRINFO_SECURITY_DATA_TOO_SHORT11 = 0x0000111AU;
    private const uint ERRINFO_SECURITY_DATA_TOO_SHORT12 = 0x0000111BU;
    private const uint ERRINFO_SECURITY_DATA_TOO_SHORT13 = 0x0000111CU;
    private const uint ERRINFO_SECURITY_DATA_TOO_SHORT14 = 0x0000111DU;
    private const uint ERRINFO_SECURITY_DATA_TOO_SHORT15 = 0x0000111EU;
    private const uint ERRINFO_SECURITY_DATA_TOO_SHORT16 = 0x0000111FU;
    private const uint ERRINFO_SECURITY_DATA_TOO_SHORT17 = 0x00001120U;
    private const uint ERRINFO_SECURITY_DATA_TOO_SHORT18 = 0x00001121U;
    private const uint ERRINFO_SECURITY_DATA_TOO_SHORT19 = 0x00001122U;
    private const uint ERRINFO_SECURITY_DATA_TOO_SHORT20 = 0x00001123U;
    private const uint ERRINFO_SECURITY_DATA_TOO_SHORT21 = 0x00001124U;
    private const uint ERRINFO_SECURITY_DATA_TOO_SHORT22 = 0x00001125U;
    private const uint ERRINFO_SECURITY_DATA_TOO_SHORT23 = 0x00001126U;
    /// <summary>
    /// 0x1127 and 0x1128 are skipped between the last security-data code and the monitor-data code.
    /// </summary>
    private const uint ERRINFO_BAD_MONITOR_DATA = 0x00001129U;
    private const uint ERRINFO_VC_DECOMPRESSED_REASSEMBLE_FAILED = 0x0000112AU;
    private const uint ERRINFO_VC_DATA_TOO_LONG = 0x0000112BU;
    private const uint ERRINFO_BAD_FRAME_ACK_DATA = 0x0000112CU;
    private const uint ERRINFO_GRAPHICS_MODE_NOT_SUPPORTED = 0x0000112DU;
    private const uint ERRINFO_GRAPHICS_SUBSYSTEM_RESET_FAILED = 0x0000112EU;
    private const uint ERRINFO_GRAPHICS_SUBSYSTEM_FAILED = 0x0000112FU;
    private const uint ERRINFO_TIMEZONE_KEY_NAME_LENGTH_TOO_SHORT = 0x00001130U;
    private const uint ERRINFO_TIMEZONE_KEY_NAME_LENGTH_TOO_LONG = 0x00001131U;
    private const uint ERRINFO_DYNAMIC_DST_DISABLED_FIELD_MISSING = 0x00001132U;
    private const uint ERRINFO_VC_DECODING_ERROR = 0x00001133U;
    private const uint ERRINFO_VIRTUALDESKTOPTOOLARGE = 0x00001134U;
    private const uint ERRINFO_MONITORGEOMETRYVALIDATIONFAILED = 0x00001135U;
    private const uint ERRINFO_INVALIDMONITORCOUNT = 0x00001136U;
    /// <summary>
    /// The session-key, encryption and peer-disconnect codes form a separate run, 0x1191 to 0x1196.
    /// </summary>
    private const uint ERRINFO_UPDATE_SESSION_KEY_FAILED = 0x00001191U;
    private const uint ERRINFO_DECRYPT_FAILED = 0x00001192U;
    private const uint ERRINFO_ENCRYPT_FAILED = 0x00001193U;
    private const uint ERRINFO_ENCRYPTION_PACKAGE_MISMATCH = 0x00001194U;
    private const uint ERRINFO_DECRYPT_FAILED2 = 0x00001195U;
    private const uint ERRINFO_PEER_DISCONNECTED = 0x00001196U;

    /** MCS Connect Response error codes */
    private const uint FREERDP_ERROR_ERRCONNECT_CLASS = 0x00000002U;
    /// <summary>
    /// The `errconnect` class value is 2, and its `SUCCESS` and `NONE` codes again repeat 0 and
    /// 0xFFFFFFFF.
    /// </summary>
    private const uint ERRCONNECT_SUCCESS = 0x00000000U;
    private const uint ERRCONNECT_NONE = 0xFFFFFFFFU;

    /* Generic errors */
    private const uint ERRCONNECT_PRE_CONNECT_FAILED = 0x00000001U;
    /// <summary>
    /// The generic connect codes run from 0x01 to 0x1C with no gap, 28 values in all.
    /// </summary>
    private const uint ERRCONNECT_CONNECT_UNDEFINED = 0x00000002U;
    private const uint ERRCONNECT_POST_CONNECT_FAILED = 0x00000003U;
    private const uint ERRCONNECT_DNS_ERROR = 0x00000004U;
    private const uint ERRCONNECT_DNS_NAME_NOT_FOUND = 0x00000005U;
    private const uint ERRCONNECT_CONNECT_FAILED = 0x00000006U;
    private const uint ERRCONNECT_MCS_CONNECT_INITIAL_ERROR = 0x00000007U;
    private const uint ERRCONNECT_TLS_CONNECT_FAILED = 0x00000008U;
    private const uint ERRCONNECT_AUTHENTICATION_FAILED = 0x00000009U;
    private const uint ERRCONNECT_INSUFFICIENT_PRIVILEGES = 0x0000000AU;
    private const uint ERRCONNECT_CONNECT_CANCELLED = 0x0000000BU;
    private const uint ERRCONNECT_SECURITY_NEGO_CONNECT_FAILED = 0x0000000CU;
    private const uint ERRCONNECT_CONNECT_TRANSPORT_FAILED = 0x0000000DU;
    private const uint ERRCONNECT_PASSWORD_EXPIRED = 0x0000000EU;
    private const uint ERRCONNECT_PASSWORD_CERTAINLY_EXPIRED = 0x0000000FU;
    private const uint ERRCONNECT_CLIENT_REVOKED = 0x00000010U;
    private const uint ERRCONNECT_KDC_UNREACHABLE = 0x00000011U;
    private const uint ERRCONNECT_ACCOUNT_DISABLED = 0x00000012U;
    private const uint ERRCONNECT_PASSWORD_MUST_CHANGE = 0x00000013U;
    private const uint ERRCONNECT_LOGON_FAILURE = 0x00000014U;
    private const uint ERRCONNECT_WRONG_PASSWORD = 0x00000015U;
    private const uint ERRCONNECT_ACCESS_DENIED = 0x00000016U;
    private const uint ERRCONNECT_ACCOUNT_RESTRICTION = 0x00000017U;
    private const uint ERRCONNECT_ACCOUNT_LOCKED_OUT = 0x00000018U;
    private const uint ERRCONNECT_ACCOUNT_EXPIRED = 0x00000019U;
    private const uint ERRCONNECT_LOGON_TYPE_NOT_GRANTED = 0x0000001AU;
    private const uint ERRCONNECT_NO_OR_MISSING_CREDENTIALS = 0x0000001BU;
    private const uint ERRCONNECT_ACTIVATION_TIMEOUT = 0x0000001CU;


    /// <summary>
    /// These are instance fields, while every method in this class is static. The static `SetOn...`
    /// methods pass their delegates straight to `Ffi` and do not write any of these fields.
    /// </summary>
    private AuthenticateCallback authenticateCallback;
    private AuthenticateCallback gatewayAuthenticateCallback;
    private ChannelConnectedCallback channelConnectedCallback;
    private ChannelDisconnectedCallback channelDisconnectedCallback;
    private ChannelReceivedDataCallback channelReceivedDataCallback;
    private DefaultCursorCallback defaultCursorCallback;
    private DesktopSizeChangedCallback desktopSizeChangedCallback;
    private ErrorCallback errorCallback;
    private FreeCursorCallback freeCursorCallback;
    private LogonErrorInfoCallback logonErrorInfoCallback;
    private NewCursorCallback newCursorCallback;
    private PresentGatewayMesssageCallback presentGatewayMessageCallback;
    private RegionUpdatedCallback regionUpdatedCallback;
    private SetCursorCallback setCursorCallback;
    private VerifyCertificateCallback verifyCertificateCallback;
    private VerifyX509CertificateCallback verifyX509CertificateCallback;

    /// <summary>
    /// Takes no instance handle, so the log setup is not tied to any one connection. The level and
    /// delegate are forwarded as given.
    /// </summary>
    public static bool ConfigureLogCallback(int wlogLevel, LogCallback fn) {
        return Ffi.ConfigureLogCallback(wlogLevel, fn);
    }

    /// <summary>
    /// Both strings are converted before the call, and the two `CString` values are disposed in
    /// reverse order once the native call returns.
    /// </summary>
    public static bool ConfigureLogFile(int wlogLevel, string logPath, string logName) {
        using (CString cLogPath = logPath) {
            using (CString cLogName = logName) {
                return Ffi.ConfigureLogFile(wlogLevel, cLogPath, cLogName);
            }
        }
    }

    /// <summary>
    /// The returned handle is passed unchanged to every per-connection method below; nothing here
    /// checks its value.
    /// </summary>
    public static nint CreateInstance() {
        return Ffi.CreateInstance();
    }

    /// <summary>
    /// The handle goes to native code as is; this wrapper keeps no record of which handles have
    /// been freed.
    /// </summary>
    public static void FreeInstance(nint instance) {
        Ffi.FreeInstance(instance);
    }

    /// <summary>
    /// The buffer is a raw pointer passed through as is. Its size and lifetime are the caller's to
    /// manage.
    /// </summary>
    public static bool CheckEventHandles(nint instance, nint buffer) {
        return Ffi.CheckEventHandles(instance, buffer);
    }

    /// <summary>
    /// The `bool` result comes straight from native code. On `false`, `GetLastError` gives a raw
    /// code for the same handle.
    /// </summary>
    public static bool Connect(nint instance) {
        return Ffi.Connect(instance);
    }

    /// <summary>
    /// Returns the native result unchanged.
    /// </summary>
    public static bool Disconnect(nint instance) {
        return Ffi.Disconnect(instance);
    }

    /// <summary>
    /// Forwards the handle only, with no state check on the managed side.
    /// </summary>
    public static bool AbortConnect(nint instance) {
        return Ffi.AbortConnect(instance);
    }

    /// <summary>
    /// The code is returned as a raw `uint` with no mapping here to the constants above.
    /// </summary>
    public static uint GetLastError(nint instance) {
        return Ffi.GetLastError(instance);
    }

    /// <summary>
    /// Like `GetLastError`, the value is returned raw and not translated.
    /// </summary>
    public static uint GetLastNlaSspiError(nint instance) {
        return Ffi.GetLastNlaSspiError(instance);
    }


    /// <summary>
    /// Both the drive name and the path are converted for the call and disposed as soon as it
    /// returns.
    /// </summary>
    public static void RedirectDrive(nint instance, string name, string path) {
        using (CString cName = name) {
            using (CString cPath = path) {
                Ffi.RedirectDrive(instance, cName, cPath);
            }
        }
    }

    /// <summary>
    /// The text is sent as one `CString`, and nothing on the managed side limits its length.
    /// </summary>
    public static void SendClipboard(nint instance, string text) {
        using (CString cText = text) {
            Ffi.SendClipboard(instance, cText);
        }
    }

    /// <summary>
    /// Coordinates and flags are passed as given, with no bounds check.
    /// </summary>
    public static void SendCursorEvent(nint instance, int x, int y, int flags) {
        Ffi.SendCursorEvent(instance, x, y, flags);
    }

    /// <summary>
    /// Same parameters as `SendCursorEvent` but a different native entry point; the two are not
    /// interchangeable.
    /// </summary>
    public static void SendCursorEventEx(nint instance, int x, int y, int flags) {
        Ffi.SendCursorEventEx(instance, x, y, flags);
    }

    /// <summary>
    /// Unlike most send methods, this one returns the native result.
    /// </summary>
    public static bool SendFocusInEvent(nint instance, short toggleStates) {
        return Ffi.SendFocusInEvent(instance, toggleStates);
    }

    /// <summary>
    /// The flags come first and the scan code second, which is the reverse of the other key
    /// methods' order; the values are not checked.
    /// </summary>
    public static void SendScanCode(nint instance, int flags, uint scancode) {
        Ffi.SendScanCode(instance, flags, scancode);
    }

    /// <summary>
    /// The flags are forwarded unchanged and the native result is returned.
    /// </summary>
    public static bool SendSynchronizeEvent(nint instance, uint flags) {
        return Ffi.SendSynchronizeEvent(instance, flags);
    }

    /// <summary>
    /// Takes an `int` code point and sends it in a single call, with no up or down state.
    /// </summary>
    public static void SendUnicode(nint instance, int unicode) {
        Ffi.SendUnicode(instance, unicode);
    }

    /// <summary>
    /// Takes a 16-bit code unit plus an explicit down flag and goes to a separate native entry
    /// point. A key press therefore needs two calls, one with `down` true and one with it false.
    /// </summary>
    public static void SendUnicode(nint instance, ushort unicode, bool down) {
        Ffi.SendUnicodeEx(instance, unicode, down);
    }

    /// <summary>
    /// Passes the key code and down flag unchanged.
    /// </summary>
    public static void SendVirtualKeyCode(nint instance, int keycode, bool down) {
        Ffi.SendVirtualKeyCode(instance, keycode, down);
    }

    /// <summary>
    /// Hands the native side a raw buffer pointer; its ownership stays with the caller.
    /// </summary>
    public static void SetInitialBuffer(nint instance, nint buffer) {
        Ffi.SetInitialBuffer(instance, buffer);
    }

    /// <summary>
    /// Sets desktop width
    /// </summary>
    /// <param name="instance"></param>
    /// <param name="desktopWidth"></param>
    /// <returns>returns configured desktop width</returns>
    public static uint SetDesktopWidth(nint instance, uint desktopWidth) {
        // The returned value, not the argument, is the width now set, so later sizing should use
        // the result.
        return Ffi.SetDesktopWidth(instance, desktopWidth);
    }

    /// <summary>
    /// Sets desktop height
    /// </summary>
    /// <param name="instance"></param>
    /// <param name="desktopHeight"></param>
    /// <returns>returns configured desktop height</returns>
    public static uint SetDesktopHeight(nint instance, uint desktopHeight) {
        // As with width, keep the returned height rather than the requested one.
        return Ffi.SetDesktopHeight(instance, desktopHeight);
    }

    public static bool SetConnectionInfo(nint instance, string hostname, string username, string password, string domain, uint colorDepth, uint port, int codecLevel, CredentialParsingBehaviour parsingBehaviour = CredentialParsingBehaviour.None) {
        // The username and domain reach native code only as `Credentials.Parse` returns them for
        // the given behaviour, not as raw arguments.
        Credentials credentials = Credentials.Parse(username, domain, parsingBehaviour);
        // Leading and trailing whitespace is trimmed, so " host " becomes "host". A null hostname
        // throws `NullReferenceException` here, before any native call.
        using (CString cHostname = hostname.Trim()) {
            using (CString cUsername = credentials.Username) {
                using (CString cPassword = password) {
                    using (CString cDomain = credentials.Domain) {
                        return Ffi.SetConnectionInfo(instance, cHostname, cUsername, cPassword, cDomain, colorDepth, port, codecLevel);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same path as the overload above, plus explicit width and height passed between the domain
    /// and the colour depth.
    /// </summary>
    public static bool SetConnectionInfo(nint instance, string hostname, string username, string password, string domain, uint width, uint height, uint colorDepth, uint port, int codecLevel, CredentialParsingBehaviour parsingBehaviour = CredentialParsingBehaviour.None) {
        Credentials credentials = Credentials.Parse(username, domain, parsingBehaviour);
        // The trim step and its null behaviour match the other overload.
        using (CString cHostname = hostname.Trim()) {
            using (CString cUsername = credentials.Username) {
                using (CString cPassword = password) {
                    using (CString cDomain = credentials.Domain) {
                        return Ffi.SetConnectionInfo(instance, cHostname, cUsername, cPassword, cDomain, width, height, colorDepth, port, codecLevel);
                    }
                }
            }
        }
    }

    /// <summary>
    /// `useRDP` defaults to `true`, so a call with only the TLS and NLA flags still turns it on.
    /// </summary>
    public static void SetSecurityInfo(nint instance, bool useTLS, bool useNLA, bool useRDP = true) {
        Ffi.SetSecurityInfo(instance, useTLS, useNLA, useRDP);
    }

    /// <summary>
    /// One string converted for the call; the native `bool` is returned.
    /// </summary>
    public static bool SetClientHostname(nint instance, string clientHostname) {
        using (CString cClientHostname = clientHostname) {
            return Ffi.SetClientHostname(instance, cClientHostname);
        }
    }

    /// <summary>
    /// Both flags are forwarded together in a single call.
    /// </summary>
    public static void SetConsoleMode(nint instance, bool useConsoleMode, bool useRestrictedAdminMode) {
        Ffi.SetConsoleMode(instance, useConsoleMode, useRestrictedAdminMode);
    }

    public static bool SetGatewaySettings(nint instance, string hostname, uint port, string username, string password, string domain, bool bypassLocal, bool httpTransport, bool rpcTransport, CredentialParsingBehaviour parsingBehaviour = CredentialParsingBehaviour.None) {
        // The gateway credentials are parsed the same way as the connection credentials, using the
        // behaviour passed here.
        Credentials credentials = Credentials.Parse(username, domain, parsingBehaviour);
        // The hostname is converted without `Trim`, so any surrounding whitespace reaches native
        // code unchanged.
        using (CString cHostname = hostname) {
            using (CString cUsername = credentials.Username) {
                using (CString cPassword = password) {
                    using (CString cDomain = credentials.Domain) {
                        return Ffi.SetGatewaySettings(instance, cHostname, port, cUsername, cPassword, cDomain, bypassLocal, httpTransport, rpcTransport);
                    }
                }
            }
        }
    }

    /// <summary>
    /// The string is forwarded as `pcb` after conversion; no format is checked here.
    /// </summary>
    public static void SetHyperVInfo(nint instance, string pcb) {
        using (CString cPcb = pcb) {
            Ffi.SetHyperVInfo(instance, cPcb);
        }
    }

    /// <summary>
    /// The layout ID is an `int` passed unchanged.
    /// </summary>
    public static void SetKeyboardLayout(nint instance, int layoutID) {
        Ffi.SetKeyboardLayout(instance, layoutID);
    }

    /// <summary>
    /// The info string is converted and disposed around the single call.
    /// </summary>
    public static void SetLoadBalanceInfo(nint instance, string info) {
        using (CString cInfo = info) {
            Ffi.SetLoadBalanceInfo(instance, cInfo);
        }
    }

    /// <summary>
    /// The sound mode is an `int`, while capture is a separate `bool`.
    /// </summary>
    public static void SetRedirectAudio(nint instance, int redirectSound, bool redirectCapture) {
        Ffi.SetRedirectAudio(instance, redirectSound, redirectCapture);
    }

    /// <summary>
    /// Like every `SetOn...` method here, this passes the delegate to native code and stores no
    /// reference to it itself.
    /// </summary>
    public static void SetOnChannelConnected(nint instance, ChannelConnectedCallback fn) {
        Ffi.SetOnChannelConnected(instance, fn);
    }

    public static void SetOnChannelDisconnected(nint instance, ChannelDisconnectedCallback fn) {
        Ffi.SetOnChannelDisconnected(instance, fn);
    }

    public static void SetOnAuthenticate(nint instance, AuthenticateCallback fn) {
        Ffi.SetOnAuthenticate(instance, fn);
    }

    public static void SetOnClipboardUpdate(nint instance, ClipboardUpdateCallback fn) {
        Ffi.SetOnClipboardUpdate(instance, fn);
    }

    /// <summary>
    /// All four cursor delegates are registered in one call, so they can only be set together.
    /// </summary>
    public static void SetOnCursorNotifications(nint instance, NewCursorCallback fnNewCursor, FreeCursorCallback fnFreeCursor, SetCursorCallback fnSetCursor, DefaultCursorCallback fnDefaultCursor) {
        Ffi.SetOnCursorNotifications(instance, fnNewCursor, fnFreeCursor, fnSetCursor, fnDefaultCursor);
    }

    public static void SetOnError(nint instance, ErrorCallback fn) {
        Ffi.SetOnError(instance, fn);
    }

    /// <summary>
    /// Uses the same delegate type as `SetOnAuthenticate` but registers through a separate entry
    /// point.
    /// </summary>
    public static void SetOnGatewayAuthenticate(nint instance, AuthenticateCallback fn) {
        Ffi.SetOnGatewayAuthenticate(instance, fn);
    }

    public static void SetOnRegionUpdated(nint instance, RegionUpdatedCallback fn) {
        Ffi.SetOnRegionUpdated(instance, fn);
    }

    public static void SetOnDesktopSizeChanged(nint instance, DesktopSizeChangedCallback fn) {
        Ffi.SetOnDesktopSizeChanged(instance, fn);
    }

    public static void SetOnVerifyCertificate(nint instance, VerifyCertificateCallback fn) {
        Ffi.SetOnVerifyCertificate(instance, fn);
    }

    public static void SetOnVerifyX509Certificate(nint instance, VerifyX509CertificateCallback fn) {
        Ffi.SetOnVerifyX509Certificate(instance, fn);
    }

    public static void SetOnLogonErrorInfo(nint instance, LogonErrorInfoCallback fn) {
        Ffi.SetOnLogonErrorInfo(instance, fn);
    }

    public static void SetOnGatewayMessage(nint instance, PresentGatewayMesssageCallback fn) {
        Ffi.SetOnGatewayMessage(instance, fn);
    }

    /// <summary>
    /// The home path is converted for the call and disposed as soon as it returns.
    /// </summary>
    public static void SetPaths(nint instance, string home) {
        using (CString cHome = home) {
            Ffi.SetPaths(instance, cHome);
        }
    }

    /// <summary>
    /// A `bool` is forwarded with no result returned.
    /// </summary>
    public static void SetSupportDisplayControl(nint instance, bool supportDisplayControl) {
        Ffi.SetSupportDisplayControl(instance, supportDisplayControl);
    }

    /// <summary>
    /// Enables dynamic desktop resize (aka. Display Update Virtual Channel extension)
    /// </summary>
    /// <param name="instance">The instance pointer</param>
    /// <param name="dynamicResolutionUpdate">Supports dynamic resolution updates (client side only). Should not be enabled when connecting to a Hyper-V console.</param>
    /// <returns>boolean value</returns>
    public static bool SetDynamicResolutionUpdate(nint instance, bool dynamicResolutionUpdate) {
        return Ffi.SetDynamicResolutionUpdate(instance, dynamicResolutionUpdate);
    }

    /// <summary>
    /// The connection type is a raw `uint`, not checked here.
    /// </summary>
    public static void SetNetworkConnectionType(nint instance, uint connectionType) {
        Ffi.SetNetworkConnectionType(instance, connectionType);
    }

    /// <summary>
    /// Obsolete in favour of native FreeRDP flags
    /// </summary>
    [Obsolete("Please use SetPerformanceFlags(IntPtr, uint) instead")]
    public static void SetPerformanceFlags(nint instance, bool disableWallpaper, bool allowFontSmoothing, bool allowDesktopComposition, bool bitmapCacheEnabled, bool disableFullWindowDrag, bool disableMenuAnims, bool disableThemes) {
        // The seven flags are passed in this order, so their argument order must match the native
        // signature exactly.
        Ffi.SetPerformanceFlags(instance, disableWallpaper, allowFontSmoothing, allowDesktopComposition, bitmapCacheEnabled, disableFullWindowDrag, disableMenuAnims, disableThemes);
    }

    /// <summary>
    /// The mode is forwarded as a raw `ushort`.
    /// </summary>
    public static void SetAudioQualityMode(nint instance, ushort qualityMode) {
        Ffi.SetAudioQualityMode(instance, qualityMode);
    }

    /// <summary>
    /// Set preferred audio channel format
    /// </summary>
    /// <param name="instance">The instance pointer</param>
    /// <param name="formatTag">Supported formats - 0x0001 (WAVE_FORMAT_PCM), 0x0006 (WAVE_FORMAT_ALAW) and 0x0007 (WAVE_FORMAT_MULAW)</param>
    public static void SetAudioFormat(nint instance, ushort formatTag) {
        // The tag is not checked against the listed formats before being forwarded.
        Ffi.SetAudioFormat(instance, formatTag);
    }

    /// <summary>
    /// The subsystem name is converted for the call and disposed as soon as it returns.
    /// </summary>
    public static void SetAudioSubSystem(nint instance, string subsystem) {
        using (CString cSubsystem = subsystem) {
            Ffi.SetAudioSubSystem(instance, cSubsystem);
        }
    }

    /// <summary>
    /// Each redirect setter takes one `bool` and returns nothing, so no success result is
    /// available.
    /// </summary>
    public static void SetRedirectAllDrives(nint instance, bool redirect) {
        Ffi.SetRedirectAllDrives(instance, redirect);
    }

    public static void SetRedirectClipboard(nint instance, bool redirect) {
        Ffi.SetRedirectClipboard(instance, redirect);
    }
    public static void SetRedirectHomeDrive(nint instance, bool redirect) {
        Ffi.SetRedirectHomeDrive(instance, redirect);
    }
    public static void SetRedirectSmartCards(nint instance, bool redirect) {
        Ffi.SetRedirectSmartCards(instance, redirect);
    }

    /// <summary>
    /// Both factors go in a single call; it is also used by the scaled `SendMonitorLayout`
    /// overload.
    /// </summary>
    public static void SetScaleFactor(nint instance, uint desktopScaleFactor, uint deviceScaleFactor) {
        Ffi.SetScaleFactor(instance, desktopScaleFactor, deviceScaleFactor);
    }

    /// <summary>
    /// Forwards one `bool`.
    /// </summary>
    public static void SetSmartSizing(nint instance, bool smartSizing) {
        Ffi.SetSmartSizing(instance, smartSizing);
    }

    /// <summary>
    /// The timeout value is forwarded as is; no unit or range is checked here.
    /// </summary>
    public static void SetTcpAckTimeout(nint instance, uint value) {
        Ffi.SetTcpAckTimeout(instance, value);
    }

    /// <summary>
    /// A generic setter that takes the setting name and value as strings and returns the native
    /// `bool`.
    /// </summary>
    public static bool SetValueForName(nint instance, string name, string value) {
        using (CString cName = name) {
            using (CString cValue = value) {
                return Ffi.SetValueForName(instance, cName, cValue);
            }
        }
    }

    /// <summary>
    /// Returns the native flag as is; the wrapper keeps no connection state.
    /// </summary>
    public static bool ShallDisconnect(nint instance) {
        return Ffi.ShallDisconnect(instance);
    }

    /// <summary>
    /// Returns an `int` from native code with no mapping.
    /// </summary>
    public static int WaitForSingleObject(nint instance) {
        return Ffi.WaitForSingleObject(instance);
    }

    /// <summary>
    /// All channel names go in one string, converted once.
    /// </summary>
    public static void CreateVirtualChannels(nint instance, string channelNames) {
        using (CString cChannelNames = channelNames) {
            Ffi.CreateVirtualChannels(instance, cChannelNames);
        }
    }

    /// <summary>
    /// Only the channel name is wrapped in a `CString`; `message` and `size` are passed as given.
    /// Nothing here checks that `size` fits `message`.
    /// </summary>
    public static uint VirtualChannelWrite(nint instance, string channelName, string message, int size) {
        using (CString cChannelName = channelName) {
            return Ffi.VirtualChannelWrite(instance, cChannelName, message, size);
        }
    }

    /// <summary>
    /// Registers the receive delegate without keeping a reference to it here.
    /// </summary>
    public static void SetOnChannelReceivedData(nint instance, ChannelReceivedDataCallback fn) {
        Ffi.SetOnChannelReceivedData(instance, fn);
    }

    /// <summary>
    /// Needs no instance handle, so it can be called before any connection exists.
    /// </summary>
    public static uint GetScanCodeFromVK(uint keycode, uint keyboardType) {
        return Ffi.GetScanCodeFromVK(keycode, keyboardType);
    }

    /// <summary>
    /// Also handle-free; the flags are forwarded as given.
    /// </summary>
    public static uint GetVKFromKeyCode(uint keycode, uint flags) {
        return Ffi.GetVKFromKeyCode(keycode, flags);
    }

    /// <summary>
    /// Separate from `SendVirtualKeyCode` and `SendScanCode`; the key code is passed unchanged.
    /// </summary>
    public static void SendKeyEvent(nint instance, int keycode, bool down) {
        Ffi.SendKeyEvent(instance, keycode, down);
    }

    /// <summary>
    /// The shell string is converted and disposed around the call.
    /// </summary>
    public static void SetAlternateShell(nint instance, string shell) {
        using (CString cShell = shell) {
            Ffi.SetAlternateShell(instance, cShell);
        }
    }

    /// <summary>
    /// configures the client for monitor layout and triggers SendMonitorLayoutEvent(handle).
    /// </summary>
    /// <param name="instance"></param>
    /// <param name="targetWidth"></param>
    /// <param name="targetHeight"></param>
    /// <returns>Boolean by exported method.</returns>
    public static bool SendMonitorLayout(nint instance, uint targetWidth, uint targetHeight) {
        // Width and height are forwarded with no check for zero or range.
        return Ffi.SendMonitorLayout(instance, targetWidth, targetHeight);
    }

    public static bool SendMonitorLayout(nint instance, uint targetWidth, uint targetHeight, uint desktopScaleFactor, uint deviceScaleFactor) {
        // The scale is set before the layout is sent; in the reverse order the layout would go out
        // before the new factors. For example, (1920, 1080, 150, 100) calls `SetScaleFactor` with
        // 150 and 100, then `SendMonitorLayout` with 1920 and 1080.
        SetScaleFactor(instance, desktopScaleFactor, deviceScaleFactor);
        return SendMonitorLayout(instance, targetWidth, targetHeight);
    }

    /// <summary>
    /// The directory is converted for the call and disposed as soon as it returns.
    /// </summary>
    public static void SetShellWorkingDirectory(nint instance, string directory) {
        using (CString cDirectory = directory) {
            Ffi.SetShellWorkingDirectory(instance, cDirectory);
        }
    }

#pragma warning disable CA1416
    /// <summary>
    /// The CA1416 platform-compatibility warning is disabled before this method and stays off for
    /// the rest of the file. The buffer is identified by name, and `DestroySharedBuffer` takes the
    /// same name.
    /// </summary>
    public static bool CreateSharedBuffer(string name, int size) {
        using (CString cName = name) {
            return Ffi.CreateSharedBuffer(cName, size);
        }
    }


    /// <summary>
    /// Pass exactly the name given to `CreateSharedBuffer`; the buffer is looked up by that name.
    /// </summary>
    public static void DestroySharedBuffer(string name) {
        using (CString cName = name) {
            Ffi.DestroySharedBuffer(cName);
        }
    }

    /// <summary>
    /// Forwards one `bool` with no result.
    /// </summary>
    public static void SetRedirectPrinters(nint instance, bool redirect) {
        Ffi.SetRedirectPrinters(instance, redirect);
    }
    /// <summary>
    /// Goes through the name-based setter with a setting-name constant, returning that setter's
    /// result.
    /// </summary>
    public static bool SetDeactivateClientDecoding(nint instance, bool value) {
        return SetValueForName(instance, Settings.FreeRDP_DeactivateClientDecoding, value);
    }

    /// <summary>
    /// The setting name comes from `Settings`, spelled as it is there.
    /// </summary>
    public static bool SetRelaxOrderChecks(nint instance, bool value) {
        return SetValueForName(instance, Settings.FreeRDP_AllowUnanouncedOrdersFromServer, value);
    }

    /// <summary>
    /// The level is a `uint` passed to the name-based setter unchecked.
    /// </summary>
    public static bool SetGlyphCache(nint instance, uint value) {
        return SetValueForName(instance, Settings.FreeRDP_GlyphSupportLevel, value);
    }
}
