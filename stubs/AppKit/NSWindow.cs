// Stand-in for AppKit's NSWindow: a window that hosts alerts and sheets (nothing is drawn).
namespace AppKit
{
    public class NSWindow
    {
    }
}
