using System;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static partial class ApplicationManager
    {
        /// <summary>
        /// Called once the application's run loop has ended: the application is exiting and the
        /// ApplicationClosing handlers are told.
        /// </summary>
        public static void OnApplicationClosing()
        {
            IsExiting = true;
            applicationClosing?.Invoke(null, EventArgs.Empty);
        }
    }
}
