using System.Runtime.InteropServices;

namespace Daldevel.Rdp.Native;

/// <summary>
/// Helpers for the C strings the engine hands over and takes back.
/// </summary>
public static class CStringExtensions
{
    /// <summary>
    /// Reads a UTF-8 C string: up to its terminating zero when length is 0, else length bytes. A
    /// zero pointer reads as an empty string.
    /// </summary>
    public static string FromCString(this nint pointer, int length = 0)
    {
        if (pointer == IntPtr.Zero)
        {
            return string.Empty;
        }

        return (length > 0 ? Marshal.PtrToStringUTF8(pointer, length) : Marshal.PtrToStringUTF8(pointer)) ?? string.Empty;
    }

    /// <summary>
    /// Copies count bytes of a C string into a buffer of destinationSize bytes. What does not fit is
    /// cut off, and the buffer still ends with a zero; a zero source writes an empty string.
    /// </summary>
    public static void CopyTo(this nint source, nint destination, int destinationSize, int count)
    {
        if (destination == IntPtr.Zero || destinationSize <= 0)
        {
            return;
        }

        var size = source == IntPtr.Zero ? 0 : Math.Min(count, destinationSize);
        var bytes = new byte[size];
        if (size > 0)
        {
            Marshal.Copy(source, bytes, 0, size);
            Marshal.Copy(bytes, 0, destination, size);
        }

        if (size == 0 || size == destinationSize)
        {
            Marshal.WriteByte(destination, Math.Max(size - 1, 0), 0);
        }
    }

    /// <summary>
    /// Cuts the text at its first zero character.
    /// </summary>
    public static string TrimFromZero(this string text)
    {
        var index = text.IndexOf('\0');
        return index < 0 ? text : text[..index];
    }
}
