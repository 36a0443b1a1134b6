using System;
using AppKit;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Properties;

namespace Daldevel.RemoteDesktopManager.Kernel
{
    /// <summary>
    /// The synchronizers' prompts: the wait while one runs, its result, and the exit of the
    /// auto-open mode.
    /// </summary>
    public static partial class UIService
    {
        /// <summary>
        /// Runs the action with the progress shown.
        /// </summary>
        public static void ShowWaitProgress(string message, Action action)
        {
            ShowWaitProgress(message);

            try
            {
                action();
            }
            finally
            {
                HideWaitProgress();
            }
        }

        /// <summary>
        /// The changes a synchronizer made, one a line.
        /// </summary>
        public static void ShowSyncResult(string message)
        {
            Alert(UIResources.lblSynchronizer, message, NSAlertStyle.Informational, 0, null, UIResources.butOK);
        }

        public static void ExitApplication()
        {
            ApplicationManager.DoExit();
        }
    }
}
