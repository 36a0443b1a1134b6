using System.Runtime.InteropServices;
using static Daldevel.Rdp.Native.NativeRdp;

namespace Daldevel.Rdp.Native;

/// <summary>
/// The clipboard channel of a session. It takes the server's clipboard text from the engine's
/// clipboard update callback; the subclasses decide where it goes and what is sent back.
/// </summary>
public abstract class Cliprdr : IDisposable
{
    private readonly ClipboardUpdateCallback clipboardUpdateCallback;
    private bool disposed;

    protected Cliprdr(nint iface, CliprdrSettings settings)
    {
        Interface = iface;
        Settings = settings;
        // Kept in a field so the delegate lives as long as the engine may call it.
        clipboardUpdateCallback = OnClipboardUpdate;
        SetOnClipboardUpdate(iface, clipboardUpdateCallback);
    }

    public event BeforeClientCopyEventHandler? OnBeforeClientCopy;
    public event BeforeServerCopyEventHandler? OnBeforeServerCopy;
    public event ClipboardOperationFailedEventHandler? OnClipboardOperationFailed;

    public CliprdrSettings Settings { get; }

    protected nint Interface { get; }

    protected bool BeforeClientCopy() => OnBeforeClientCopy?.Invoke() ?? true;

    protected bool BeforeServerCopy() => OnBeforeServerCopy?.Invoke() ?? true;

    protected void ClipboardOperationFailed(string operation, Exception? exception = null)
    {
        OnClipboardOperationFailed?.Invoke(this, new ClipboardFailureEventArgs(operation, exception));
    }

    /// <summary>
    /// Takes the server's clipboard text, UTF-8 without a terminating zero.
    /// </summary>
    protected abstract void OnServerData(byte[] data);

    private void OnClipboardUpdate(nint context, nint buffer, int length)
    {
        // An exception must not travel back into the engine, so a failing handler is reported instead.
        try
        {
            var data = new byte[Math.Max(length, 0)];
            if (buffer != IntPtr.Zero && length > 0)
            {
                Marshal.Copy(buffer, data, 0, length);
            }

            OnServerData(data);
        }
        catch (Exception exception)
        {
            ClipboardOperationFailed("server copy", exception);
        }
    }

    protected virtual void Dispose(bool disposing)
    {
        if (!disposed)
        {
            disposed = true;
            SetOnClipboardUpdate(Interface, null!);
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}
