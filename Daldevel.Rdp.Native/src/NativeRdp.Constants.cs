/*
 * Holds named numeric and string values that callers pass to, or compare against, the native RDP
 * layer: connection types, bulk compression types, TLS version words, quality modes, performance
 * flags, proxy types, gateway message kinds, a MIME type and security status codes. Every member
 * is static readonly rather than const, so values are read at run time and cannot serve as switch
 * case labels or attribute arguments. Changing a value changes what is sent or compared, and
 * nothing in this file checks the result. Some groups are single choices and others are bits to
 * combine, as the notes on each group show.
 */
namespace Daldevel.Rdp.Native;

public partial class NativeRdp
{
    /* Connection types */
    public static readonly uint CONNECTION_TYPE_MODEM = 1;
    /// <summary>
    /// Connection types run consecutively from MODEM = 1 to AUTODETECT = 7 with no zero member, so
    /// a zero value matches none of them. They are single choices rather than bits, because 1 | 2 =
    /// 3, which is SATELLITE.
    /// </summary>
    public static readonly uint CONNECTION_TYPE_BROADBAND_LOW = 2;
    public static readonly uint CONNECTION_TYPE_SATELLITE = 3;
    public static readonly uint CONNECTION_TYPE_BROADBAND_HIGH = 4;
    public static readonly uint CONNECTION_TYPE_WAN = 5;
    public static readonly uint CONNECTION_TYPE_LAN = 6;
    public static readonly uint CONNECTION_TYPE_AUTODETECT = 7;

    /**
     * PACKET_COMPR_TYPE_8K      RDP 4.0 bulk compression
     * PACKET_COMPR_TYPE_64K     RDP 5.0 bulk compression
     * PACKET_COMPR_TYPE_RDP6    RDP 6.0 bulk compression
     * PACKET_COMPR_TYPE_RDP61   RDP 6.1 bulk compression
     * PACKET_COMPR_TYPE_RDP8    RDP 8.0 bulk compression
     */
    public static readonly uint PACKET_COMPR_TYPE_8K = 0;
    /// <summary>
    /// Compression types count from 0 to 4, with 8K taking zero. Since 64K | RDP6 = 1 | 2 = 3
    /// equals RDP61, these values pick one type and cannot be OR'ed together.
    /// </summary>
    public static readonly uint PACKET_COMPR_TYPE_64K = 1;
    public static readonly uint PACKET_COMPR_TYPE_RDP6 = 2;
    public static readonly uint PACKET_COMPR_TYPE_RDP61 = 3;
    public static readonly uint PACKET_COMPR_TYPE_RDP8 = 4;

    /* Enhanced Security */
    public static readonly ushort TLS1_VERSION = 0x0301;
    /// <summary>
    /// Each version word puts 3 in the high byte and a low byte one above the TLS minor number, as
    /// TLS encodes it on the wire: 0x0301 is TLS 1.0 and 0x0304 is TLS 1.3. Plain numeric
    /// comparison therefore follows version order.
    /// </summary>
    public static readonly ushort TLS1_1_VERSION = 0x0302;
    public static readonly ushort TLS1_2_VERSION = 0x0303;
    public static readonly ushort TLS1_3_VERSION = 0x0304;

    /// <summary>
    /// The members themselves are 0, 1 and 2 and choose a mode. The ranges in the trailing comments
    /// are the quality scale each mode accepts, not values of these fields.
    /// </summary>
    public static readonly ushort DYNAMIC_QUALITY = 0; // dynamic quality 0 - 63 (default: 60)
    public static readonly ushort MEDIUM_QUALITY = 1; // medium quality 0 - 80 (default: 75)
    public static readonly ushort HIGH_QUALITY = 2; // high quality 0 - 95 (default: 90)

    /// <summary>
    /// Performance values are separate bits meant to be OR'ed: disabling wallpaper and theming
    /// gives 0x01 | 0x08 = 0x09, and PERF_FLAG_NONE (0) sets none. Disable bits and the two enable
    /// bits share one mask, so a set bit turns a feature off or on depending on which constant it
    /// is.
    /// </summary>
    public static readonly uint PERF_FLAG_NONE = 0x00;
    public static readonly uint PERF_DISABLE_WALLPAPER = 0x01;
    public static readonly uint PERF_DISABLE_FULLWINDOWDRAG = 0x02;
    public static readonly uint PERF_DISABLE_MENUANIMATIONS = 0x04;
    public static readonly uint PERF_DISABLE_THEMING = 0x08;
    public static readonly uint PERF_DISABLE_CURSOR_SHADOW = 0x20;
    public static readonly uint PERF_DISABLE_CURSORSETTINGS = 0x40;
    public static readonly uint PERF_ENABLE_FONT_SMOOTHING = 0x80;
    public static readonly uint PERF_ENABLE_DESKTOP_COMPOSITION = 0x100;
    /// <summary>
    /// Proxy types are single choices from 0 to 2 rather than bits. PROXY_TYPE_IGNORE sits apart at
    /// 0xFFFF, so a check limited to 0..2 would reject it.
    /// </summary>
    public static readonly uint PROXY_TYPE_NONE = 0;
    public static readonly uint PROXY_TYPE_HTTP = 1;
    public static readonly uint PROXY_TYPE_SOCKS = 2;
    public static readonly uint PROXY_TYPE_IGNORE = 0xFFFF;

    /* https://learn.microsoft.com/en-us/windows/win32/termserv/terminalserverbroker-handlegatewaymessage#parameters */
    public static readonly uint GATEWWAY_MESSAGE_CONSENT = 0x00000001;
    /// <summary>
    /// The two gateway message kinds are the distinct bits 1 and 2, matching the uint type that
    /// _OnGatewayMessage receives.
    /// </summary>
    public static readonly uint GATEWAY_MESSAGE_SERVICE = 0x00000002;
    
    public static readonly string MIME_TEXT_PLAIN = "text/plain";

    /* https://learn.microsoft.com/en-us/windows/win32/secauthn/security-status */
    public static readonly uint SEC_E_OK = 0x00000000;
    /// <summary>
    /// Status codes after SEC_E_OK = 0 are listed in ascending order and all share the upper word
    /// 0x8009. GetErrorClass therefore returns 0x8009 for each of them, while GetErrorType
    /// separates them, for example 0x030C for SEC_E_LOGON_DENIED. Kept as uint, they stay positive;
    /// read as signed 32-bit values they would be negative.
    /// </summary>
    public static readonly uint SEC_E_INSUFFICIENT_MEMORY = 0x80090300;
    public static readonly uint SEC_E_INVALID_HANDLE = 0x80090301;
    public static readonly uint SEC_E_UNSUPPORTED_FUNCTION = 0x80090302;
    public static readonly uint SEC_E_TARGET_UNKNOWN = 0x80090303;
    public static readonly uint SEC_E_INTERNAL_ERROR = 0x80090304;
    public static readonly uint SEC_E_SECPKG_NOT_FOUND = 0x80090305;
    public static readonly uint SEC_E_NOT_OWNER = 0x80090306;
    public static readonly uint SEC_E_CANNOT_INSTALL = 0x80090307;
    public static readonly uint SEC_E_INVALID_TOKEN = 0x80090308;
    public static readonly uint SEC_E_CANNOT_PACK = 0x80090309;
    public static readonly uint SEC_E_QOP_NOT_SUPPORTED = 0x8009030A;
    public static readonly uint SEC_E_NO_IMPERSONATION = 0x8009030B;
    public static readonly uint SEC_E_LOGON_DENIED = 0x8009030C;
    public static readonly uint SEC_E_UNKNOWN_CREDENTIALS = 0x8009030D;
    public static readonly uint SEC_E_NO_CREDENTIALS = 0x8009030E;
    public static readonly uint SEC_E_MESSAGE_ALTERED = 0x8009030F;
    public static readonly uint SEC_E_OUT_OF_SEQUENCE = 0x80090310;
    public static readonly uint SEC_E_NO_AUTHENTICATING_AUTHORITY = 0x80090311;
    public static readonly uint SEC_E_BAD_PKGID = 0x80090316;
    public static readonly uint SEC_E_CONTEXT_EXPIRED = 0x80090317;
    public static readonly uint SEC_E_INCOMPLETE_MESSAGE = 0x80090318;
    public static readonly uint SEC_E_INCOMPLETE_CREDENTIALS = 0x80090320;
    public static readonly uint SEC_E_BUFFER_TOO_SMALL = 0x80090321;
    public static readonly uint SEC_E_WRONG_PRINCIPAL = 0x80090322;
    public static readonly uint SEC_E_TIME_SKEW = 0x80090324;
    public static readonly uint SEC_E_UNTRUSTED_ROOT = 0x80090325;
    public static readonly uint SEC_E_ILLEGAL_MESSAGE = 0x80090326;
    public static readonly uint SEC_E_CERT_UNKNOWN = 0x80090327;
    public static readonly uint SEC_E_CERT_EXPIRED = 0x80090328;
    public static readonly uint SEC_E_ENCRYPT_FAILURE = 0x80090329;
    public static readonly uint SEC_E_DECRYPT_FAILURE = 0x80090330;
    public static readonly uint SEC_E_ALGORITHM_MISMATCH = 0x80090331;
    public static readonly uint SEC_E_SECURITY_QOS_FAILED = 0x80090332;
    public static readonly uint SEC_E_UNFINISHED_CONTEXT_DELETED = 0x80090333;
    public static readonly uint SEC_E_NO_TGT_REPLY = 0x80090334;
    public static readonly uint SEC_E_NO_IP_ADDRESSES = 0x80090335;
    public static readonly uint SEC_E_WRONG_CREDENTIAL_HANDLE = 0x80090336;
    public static readonly uint SEC_E_CRYPTO_SYSTEM_INVALID = 0x80090337;
    public static readonly uint SEC_E_MAX_REFERRALS_EXCEEDED = 0x80090338;
    public static readonly uint SEC_E_MUST_BE_KDC = 0x80090339;
    public static readonly uint SEC_E_STRONG_CRYPTO_NOT_SUPPORTED = 0x8009033A;
    public static readonly uint SEC_E_TOO_MANY_PRINCIPALS = 0x8009033B;
    public static readonly uint SEC_E_NO_PA_DATA = 0x8009033C;
    public static readonly uint SEC_E_PKINIT_NAME_MISMATCH = 0x8009033D;
    public static readonly uint SEC_E_SMARTCARD_LOGON_REQUIRED = 0x8009033E;
    public static readonly uint SEC_E_SHUTDOWN_IN_PROGRESS = 0x8009033F;
    public static readonly uint SEC_E_KDC_INVALID_REQUEST = 0x80090340;
    public static readonly uint SEC_E_KDC_UNABLE_TO_REFER = 0x80090341;
    public static readonly uint SEC_E_KDC_UNKNOWN_ETYPE = 0x80090342;
    public static readonly uint SEC_E_UNSUPPORTED_PREAUTH = 0x80090343;
    public static readonly uint SEC_E_DELEGATION_REQUIRED = 0x80090345;
    public static readonly uint SEC_E_BAD_BINDINGS = 0x80090346;
    public static readonly uint SEC_E_MULTIPLE_ACCOUNTS = 0x80090347;
    public static readonly uint SEC_E_NO_KERB_KEY = 0x80090348;
    public static readonly uint SEC_E_CERT_WRONG_USAGE = 0x80090349;
    public static readonly uint SEC_E_DOWNGRADE_DETECTED = 0x80090350;
    public static readonly uint SEC_E_SMARTCARD_CERT_REVOKED = 0x80090351;
    public static readonly uint SEC_E_ISSUING_CA_UNTRUSTED = 0x80090352;
    public static readonly uint SEC_E_REVOCATION_OFFLINE_C = 0x80090353;
    public static readonly uint SEC_E_PKINIT_CLIENT_FAILURE = 0x80090354;
    public static readonly uint SEC_E_SMARTCARD_CERT_EXPIRED = 0x80090355;
    public static readonly uint SEC_E_NO_S4U_PROT_SUPPORT = 0x80090356;
    public static readonly uint SEC_E_CROSSREALM_DELEGATION_FAILURE = 0x80090357;
    public static readonly uint SEC_E_REVOCATION_OFFLINE_KDC = 0x80090358;
    public static readonly uint SEC_E_ISSUING_CA_UNTRUSTED_KDC = 0x80090359;
    public static readonly uint SEC_E_KDC_CERT_EXPIRED = 0x8009035A;
    public static readonly uint SEC_E_KDC_CERT_REVOKED = 0x8009035B;
    public static readonly uint SEC_E_INVALID_PARAMETER = 0x8009035D;
    public static readonly uint SEC_E_DELEGATION_POLICY = 0x8009035E;
    public static readonly uint SEC_E_POLICY_NLTM_ONLY = 0x8009035F;
    public static readonly uint SEC_E_NO_CONTEXT = 0x80090361;
    public static readonly uint SEC_E_PKU2U_CERT_FAILURE = 0x80090362;
    public static readonly uint SEC_E_MUTUAL_AUTH_FAILED = 0x80090363;
}
