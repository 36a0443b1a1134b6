using System.Runtime.InteropServices;
using System.Text;

namespace Daldevel.Rdp.Native;

/// <summary>
/// A zero-terminated UTF-8 copy of a string in native memory, for the length of one native call. A
/// null string gives a zero handle.
/// </summary>
public sealed class CString : IDisposable
{
    public CString(string? text)
    {
        if (text is null)
        {
            return;
        }

        var bytes = Encoding.UTF8.GetBytes(text);
        Length = bytes.Length;
        Handle = Marshal.AllocHGlobal(bytes.Length + 1);
        Marshal.Copy(bytes, 0, Handle, bytes.Length);
        Marshal.WriteByte(Handle, bytes.Length, 0);
    }

    public nint Handle { get; private set; }

    /// <summary>
    /// The byte count without the terminating zero.
    /// </summary>
    public int Length { get; }

    public static implicit operator CString(string? text) => new CString(text);

    public static implicit operator nint(CString text) => text.Handle;

    public void Dispose()
    {
        if (Handle != IntPtr.Zero)
        {
            Marshal.FreeHGlobal(Handle);
            Handle = IntPtr.Zero;
        }
    }
}
