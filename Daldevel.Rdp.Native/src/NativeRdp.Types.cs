/*
 * Declares the enums and delegate types that the NativeRdp partial class uses to talk to the
 * native RDP engine. The delegates fall into two groups. The callbacks carry the
 * UnmanagedFunctionPointer StdCall attribute and take a context pointer plus raw pointers and
 * sizes. The event-handler delegates drop the context and take managed strings, certificates or
 * typed values instead. The error enums give typed names to the numeric class and code constants
 * declared in NativeRdp.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;

namespace Daldevel.Rdp.Native;

public partial class NativeRdp : IDisposable 
{
    /// <summary>
    /// Each member from 0x01 to 0x1C has the same value as the matching ERRCONNECT constant in
    /// NativeRdp, with no gaps. A raw Connect-class code therefore casts straight to this enum, for
    /// example 0x15 becomes WRONG_PASSWORD.
    /// </summary>
    public enum ConnectErrors : uint
    {
        SUCCESS = 0,
        /// <summary>
        /// NONE is all bits set, so it stays apart from SUCCESS and every numbered error.
        /// </summary>
        NONE = 0xFFFFFFFF,
        PRE_CONNECT_FAILED = 0x00000001,
        CONNECT_UNDEFINED = 0x00000002,
        POST_CONNECT_FAILED = 0x00000003,
        DNS_ERROR = 0x00000004,
        DNS_NAME_NOT_FOUND = 0x00000005,
        CONNECT_FAILED = 0x00000006,
        MCS_CONNECT_INITIAL_ERROR = 0x00000007,
        TLS_CONNECT_FAILED = 0x00000008,
        AUTHENTICATION_FAILED = 0x00000009,
        INSUFFICIENT_PRIVILEGES = 0x0000000A,
        CONNECT_CANCELLED = 0x0000000B,
        SECURITY_NEGO_CONNECT_FAILED = 0x0000000C,
        CONNECT_TRANSPORT_FAILED = 0x0000000D,
        PASSWORD_EXPIRED = 0x0000000E,
        PASSWORD_CERTAINLY_EXPIRED = 0x0000000F,
        CLIENT_REVOKED = 0x00000010,
        KDC_UNREACHABLE = 0x00000011,
        ACCOUNT_DISABLED = 0x00000012,
        PASSWORD_MUST_CHANGE = 0x00000013,
        LOGON_FAILURE = 0x00000014,
        WRONG_PASSWORD = 0x00000015,
        ACCESS_DENIED = 0x00000016,
        ACCOUNT_RESTRICTION = 0x00000017,
        ACCOUNT_LOCKED_OUT = 0x00000018,
        ACCOUNT_EXPIRED = 0x00000019,
        LOGON_TYPE_NOT_GRANTED = 0x0000001A,
        NO_OR_MISSING_CREDENTIALS = 0x0000001B,
        ACTIVATION_TIMEOUT = 0x0000001C,
    }

    /// <summary>
    /// Base, Info and Connect equal the FREERDP_ERROR class ids 0, 1 and 2 in NativeRdp. Unknown
    /// (3) has no matching class constant there.
    /// </summary>
    public enum ErrorClass : uint
    {
        Base = 0,
        Info = 1,
        Connect = 2,
        Unknown = 3
    };

    /// <summary>
    /// Only two codes are named, so casting any other base-class value gives an unnamed enum value
    /// rather than an error.
    /// </summary>
    public enum BaseErrors : uint
    {
        SUCCESS = 0,
        /// <summary>
        /// NONE is all bits set, so it stays apart from SUCCESS.
        /// </summary>
        NONE = 0xFFFFFFFF
    }

    /// <summary>
    /// Unlike the uint error enums this one is int-based. The int reason passed to
    /// AuthenticateCallback casts to it directly for values 0 to 5.
    /// </summary>
    public enum AuthReason
    {
        AUTH_NLA = 0,
        AUTH_TLS = 1,
        AUTH_RDP = 2,
        GW_AUTH_HTTP = 3,
        GW_AUTH_RDG = 4,
        GW_AUTH_RPC = 5,
    }

    /// <summary>
    /// The native side calls these through raw function pointers, so each delegate instance handed
    /// over must stay referenced from managed code for as long as native code may call it, or the
    /// garbage collector can reclaim it.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    [return: MarshalAs(UnmanagedType.U1)]
    public delegate bool ChannelConnectedCallback(IntPtr context, IntPtr channelName, IntPtr iface);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    [return: MarshalAs(UnmanagedType.U1)]
    public delegate bool ChannelDisconnectedCallback(IntPtr context, IntPtr channelName, IntPtr iface);

    /// <summary>
    /// Each credential field arrives as a pointer paired with an int count, and the bool result
    /// goes back to native code as a single byte.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    [return: MarshalAs(UnmanagedType.U1)]

    public delegate bool AuthenticateCallback(IntPtr context, IntPtr pszUsername, int cchUsername, IntPtr pszPassword, int cchPassword, IntPtr pDomain, int cchDomain, int reason);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public delegate void ErrorCallback(nint context, int code);

    /// <summary>
    /// The size is a uint count that travels with the buffer pointer.
    /// ChannelReceivedDataEventHandler keeps both as they are and converts only the channel name to
    /// a string.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public delegate void ChannelReceivedDataCallback(nint context, nint channelName, nint buffer, uint size);

    /// <summary>
    /// Returns nint, so the native side gets a value back from a resize.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public delegate nint DesktopSizeChangedCallback(nint context, int width, int height);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public delegate void DefaultCursorCallback(nint context);

    /// <summary>
    /// The length here is an int. The managed ClipboardChangedEventHandler takes the content as one
    /// string instead.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public delegate void ClipboardUpdateCallback(nint context, nint buffer, int length);

    /// <summary>
    /// These handler delegates have no UnmanagedFunctionPointer attribute and no context parameter.
    /// They use managed types wherever the matching callback has pointers.
    /// </summary>
    public delegate void DefaultCursorEventHandler();
    /// <summary>
    /// Credentials are passed by ref so a handler can replace the values it was given; reason is
    /// the typed form of the callback's int reason.
    /// </summary>
    public delegate bool AuthenticateEventHandler(ref string username, ref string password, ref string domain, ref CredentialParsingBehaviour parsingBehaviour, AuthReason reason);
    public delegate void ErrorEventHandler(int code);
    public delegate nint DesktopSizeChangedEventHandler(int width, int height);
    public delegate void ChannelReceivedDataEventHandler(string channelName, nint buffer, uint size);
    public delegate void ChannelConnectedEventHandler(string channelName);
    public delegate void ClipboardChangedEventHandler(string text);

    /// <summary>
    /// The channel is taken by ref, so the handler can assign the Cliprdr the caller ends up
    /// holding. The interface pointer is passed along unchanged.
    /// </summary>
    internal delegate void CreateCliprdrEventHandler(ref Cliprdr channel, CliprdrSettings settings, IntPtr iface);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public delegate void NewCursorCallback(nint context, nint id, nint data, uint x, uint y, uint w, uint h, uint hotX, uint hotY);

    /// <summary>
    /// Unlike SetCursorCallback, freeing a cursor returns an nint to the native side.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public delegate nint FreeCursorCallback(nint context, nint id);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public delegate void SetCursorCallback(nint context, nint id);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public delegate void RegionUpdatedCallback(nint context, int x, int y, int width, int height);

    /// <summary>
    /// The port is a short, so values above 32767 arrive negative. For example, port 50000 is seen
    /// as 50000 - 65536 = -15536.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    [return: MarshalAs(UnmanagedType.U1)]
    public delegate bool VerifyCertificateCallback(nint context, nint host, short port, nint commonName, nint subject, nint issuer, nint fingerprint, uint flags);

    /// <summary>
    /// The certificate comes as a data pointer with an nuint length. The two managed forms below
    /// receive it as an X509Certificate or as a string.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    [return: MarshalAs(UnmanagedType.U1)]
    public delegate bool VerifyX509CertificateCallback(nint context, nint data, nuint length, nint hostname, short port, uint flags);

    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public delegate int LogonErrorInfoCallback(nint context, uint data, uint type);

    /// <summary>
    /// The return value and both flag parameters are each marshalled as one byte. The message
    /// pointer is paired with an nuint length.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    [return: MarshalAs(UnmanagedType.U1)]
    public delegate bool PresentGatewayMesssageCallback(nint context, uint type, [MarshalAs(UnmanagedType.U1)] bool isDisplayMandatory, [MarshalAs(UnmanagedType.U1)] bool isConsentMandatory, nuint length, nint message);

    /// <summary>
    /// Receives each log message at or above the level given to ConfigureLogCallback; tag and
    /// message are UTF-8 C strings that live only for the call.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public delegate void LogCallback(int level, nint tag, nint message);

    public delegate nint FreeCursorEventHandler(nint id);
    public delegate void NewCursorEventHandler(nint id, nint data, uint x, uint y, uint w, uint h, uint hotX, uint hotY);
    public delegate void SetCursorEventHandler(nint id);
    public delegate void RegionUpdatedEventHandler(int x, int y, int width, int height);
    /// <summary>
    /// Keeps the short port of VerifyCertificateCallback, so the same negative-value range applies
    /// after conversion.
    /// </summary>
    public delegate bool VerifyCertificateEventHandler(string host, short port, string commonName, string subject, string issuer, string fingerprint, uint flags);
    public delegate bool VerifyX509CertificateEventHandler(X509Certificate certificate, string hostname, short port, uint flags);
    public delegate bool VerifyX509CertificateRawEventHandler(string data, string hostname, short port, uint flags);
    public delegate int LogonErrorInfoEventHandler(uint data, uint type);
    public delegate bool GatewayMessageEventHandler(uint type, bool isDisplayMandatory, bool isConsentMandatory, string message);
    /// <summary>
    /// Neither copy hook takes arguments. Each reports its decision only through the bool result.
    /// </summary>
    public delegate bool BeforeClientCopyEventHandler();
    public delegate bool BeforeServerCopyEventHandler();
    /// <summary>
    /// Unlike the other handlers here, this one follows the sender plus event-args pattern.
    /// </summary>
    public delegate void ClipboardOperationFailedEventHandler(object sender, ClipboardFailureEventArgs e);
}
