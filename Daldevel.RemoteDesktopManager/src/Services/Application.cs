using AppKit;

namespace Daldevel.RemoteDesktopManager.Services
{
    /// <summary>
    /// The running application.
    /// </summary>
    public static class Application
    {
        /// <summary>
        /// Ends the application's run loop; the start then disposes the application and returns.
        /// </summary>
        public static void Shutdown()
        {
            NSApplication.SharedApplication.Terminate(null);
        }
    }
}
