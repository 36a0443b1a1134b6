using System.Text;
using AppKit;

namespace Daldevel.Rdp.Native;

/// <summary>
/// The clipboard channel that keeps the server clipboard in step with the system pasteboard: text
/// copied on this machine goes to the server, text copied on the server lands on the pasteboard.
/// The hooks may refuse either copy. The pasteboard has no change notification, so its change count
/// is polled.
/// </summary>
public class PasteboardCliprdr : Cliprdr
{
    private static readonly TimeSpan PollInterval = TimeSpan.FromMilliseconds(100);

    private readonly object sync = new object();
    private readonly NSPasteboard pasteboard = NSPasteboard.GeneralPasteboard;
    private readonly Timer timer;
    private nint changeCount;
    private bool stopped;

    public PasteboardCliprdr(nint iface, CliprdrSettings settings) : base(iface, settings)
    {
        changeCount = pasteboard.ChangeCount;
        timer = new Timer(_ => CheckPasteboard(), null, PollInterval, PollInterval);
    }

    private void CheckPasteboard()
    {
        lock (sync)
        {
            try
            {
                var count = pasteboard.ChangeCount;
                var text = stopped || count == changeCount ? null : pasteboard.GetStringForType(NSPasteboard.NSPasteboardTypeString);
                // A change without text yet (cleared, not yet written) is looked at again next time.
                if (text is null)
                {
                    return;
                }

                changeCount = count;
                if (BeforeClientCopy())
                {
                    using (CString cText = text)
                    {
                        NativeRdp.Ffi.SendClipboard(Interface, cText);
                    }
                }
            }
            catch (Exception exception)
            {
                ClipboardOperationFailed("client copy", exception);
            }
        }
    }

    protected override void OnServerData(byte[] data)
    {
        lock (sync)
        {
            if (!BeforeServerCopy())
            {
                return;
            }

            var text = Encoding.UTF8.GetString(data).TrimFromZero();
            changeCount = pasteboard.ClearContents();
            if (!pasteboard.SetStringForType(text, NSPasteboard.NSPasteboardTypeString))
            {
                ClipboardOperationFailed("server copy");
            }
        }
    }

    protected override void Dispose(bool disposing)
    {
        timer.Dispose();
        lock (sync)
        {
            stopped = true;
            base.Dispose(disposing);
        }
    }
}
