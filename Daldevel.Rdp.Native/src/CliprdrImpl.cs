using System.Text;
using static Daldevel.Rdp.Native.NativeRdp;

namespace Daldevel.Rdp.Native;

/// <summary>
/// The engine's own clipboard channel: the session keeps the clipboard in its store and tells
/// when the server's clipboard changed.
/// </summary>
public class CliprdrImpl : Cliprdr
{
    public CliprdrImpl(nint iface, CliprdrSettings settings) : base(iface, settings)
    {
    }

    public event Action? OnServerClipboardData;

    public ClipboardStore Clipboard { get; } = new ClipboardStore();

    /// <summary>
    /// Announces the local clipboard to the server, which takes its text.
    /// </summary>
    public void SendFormatList()
    {
        var data = Clipboard.GetData(Clipboard.GetFormatId(MIME_TEXT_PLAIN));
        if (data is null)
        {
            return;
        }

        var text = Encoding.UTF8.GetString(data).TrimFromZero();
        Ffi.SendClipboard(Interface, text, Encoding.UTF8.GetByteCount(text));
    }

    protected override void OnServerData(byte[] data)
    {
        Clipboard.SetData(Clipboard.GetFormatId(MIME_TEXT_PLAIN), data);
        OnServerClipboardData?.Invoke();
    }
}
