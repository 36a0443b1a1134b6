// Stand-in for System.Windows.Forms.Application: DoEvents processes the pending events of the AppKit stand-in's run loop.
using AppKit;

namespace System.Windows.Forms
{
    public static class Application
    {
        public static void DoEvents()
        {
            NSApplication.SharedApplication.ProcessPendingEvents();
        }
    }
}
