/*
 * Gives the engine setting names as C# constants whose values match their identifiers. Being
 * const, each string is copied into every calling assembly at build time, so changing one means
 * rebuilding the callers.
 */
namespace Daldevel.Rdp.Native;

/// <summary>
/// Names of the engine settings that are written through SetValueForName.
/// </summary>
public static class Settings
{
    /// <summary>
    /// The value keeps the identifier's spelling letter for letter, and this string, not the C#
    /// name, is what SetValueForName receives.
    /// </summary>
    public const string FreeRDP_AllowUnanouncedOrdersFromServer = "FreeRDP_AllowUnanouncedOrdersFromServer";
    public const string FreeRDP_AuthenticationPackageList = "FreeRDP_AuthenticationPackageList";
    public const string FreeRDP_BitmapCacheEnabled = "FreeRDP_BitmapCacheEnabled";
    public const string FreeRDP_CompressionEnabled = "FreeRDP_CompressionEnabled";
    public const string FreeRDP_CompressionLevel = "FreeRDP_CompressionLevel";
    public const string FreeRDP_DeactivateClientDecoding = "FreeRDP_DeactivateClientDecoding";
    public const string FreeRDP_GlyphSupportLevel = "FreeRDP_GlyphSupportLevel";
    public const string FreeRDP_KerberosKdcUrl = "FreeRDP_KerberosKdcUrl";
    public const string FreeRDP_MultiTouchInput = "FreeRDP_MultiTouchInput";
    public const string FreeRDP_PerformanceFlags = "FreeRDP_PerformanceFlags";
    public const string FreeRDP_ProxyType = "FreeRDP_ProxyType";
    public const string FreeRDP_RemoteApplicationName = "FreeRDP_RemoteApplicationName";
    public const string FreeRDP_RemoteApplicationProgram = "FreeRDP_RemoteApplicationProgram";
    public const string FreeRDP_SspiModule = "FreeRDP_SspiModule";
    /// <summary>
    /// Minimum and maximum TLS versions are separate settings, each written on its own.
    /// </summary>
    public const string FreeRDP_TLSMaxVersion = "FreeRDP_TLSMaxVersion";
    public const string FreeRDP_TLSMinVersion = "FreeRDP_TLSMinVersion";
    public const string FreeRDP_UserSpecifiedServerName = "FreeRDP_UserSpecifiedServerName";
}
