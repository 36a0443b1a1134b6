// Stand-in for AppKit's NSWindow: a titled window that hosts alerts and sheets (nothing is drawn).
namespace AppKit
{
    public class NSWindow
    {
        public string Title { get; set; } = string.Empty;
    }
}
