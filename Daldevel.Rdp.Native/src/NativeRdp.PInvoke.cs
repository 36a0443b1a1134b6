/*
 * Exposes error helpers: a 32-bit code splits into a class in its upper 16 bits and a type in its
 * lower 16. The name, text and category lookups pass a code to Ffi and convert the returned C
 * string.
 */
using CoreGraphics;

namespace Daldevel.Rdp.Native;

public partial class NativeRdp
{
    public static uint ErrorSuccess { get; } = 0x00000000;
    /// <summary>
    /// ErrorNone has every bit set, unlike ErrorSuccess at zero.
    /// </summary>
    public static uint ErrorNone { get; } = 0xFFFFFFFF;

    /// <summary>
    /// Shifts out the low word and masks the rest: 0x80090308 gives class 0x8009, while
    /// GetErrorType gives 0x0308.
    /// </summary>
    internal static uint GetErrorClass(uint errorCode)
    {
        return (errorCode >> 16) & 0xFFFF;
    }

    internal static uint GetErrorType(uint errorCode)
    {
        return errorCode & 0xFFFF;
    }

    public static string GetLastErrorName(uint code)
    {
        return NativeRdp.Ffi.GetLastErrorName(code).FromCString(0);
    }

    public static string GetLastErrorString(uint code)
    {
        return NativeRdp.Ffi.GetLastErrorString(code).FromCString(0);
    }

    public static string GetLastErrorCategory(uint code)
    {
        return NativeRdp.Ffi.GetLastErrorCategory(code).FromCString(0);
    }

    public static string GetLogonErrorInfoType(uint type)
    {
        return NativeRdp.Ffi.GetLogonErrorInfoType(type).FromCString(0);
    }

    public static string GetLogonErrorInfoData(uint data)
    {
        return NativeRdp.Ffi.GetLogonErrorInfoData(data).FromCString(0);
    }
}
