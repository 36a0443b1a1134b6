// Stand-in for macOS AppKit's NSPasteboard: the general pasteboard, whose contents stay in this process.
namespace AppKit;

public class NSPasteboard
{
    public static readonly string NSPasteboardTypeString = "public.utf8-plain-text";

    private readonly object sync = new object();
    private readonly Dictionary<string, string> strings = new Dictionary<string, string>();
    private nint changeCount;

    public static NSPasteboard GeneralPasteboard { get; } = new NSPasteboard();

    /// <summary>
    /// Only ClearContents here moves the count; AppKit's also moves when another app writes the
    /// pasteboard.
    /// </summary>
    public nint ChangeCount
    {
        get
        {
            lock (sync)
            {
                return changeCount;
            }
        }
    }

    public nint ClearContents()
    {
        lock (sync)
        {
            strings.Clear();
            return ++changeCount;
        }
    }

    public bool SetStringForType(string str, string type)
    {
        lock (sync)
        {
            strings[type] = str;
            return true;
        }
    }

    public string GetStringForType(string type)
    {
        lock (sync)
        {
            return strings.TryGetValue(type, out var value) ? value : null;
        }
    }
}
