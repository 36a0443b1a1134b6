using System;
using Daldevel.RemoteDesktopManager.Kernel;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Shows the wait progress (after the delay, in milliseconds) until disposed.
    /// </summary>
    public sealed class WaitProgressHandler : IDisposable
    {
        public WaitProgressHandler(string message, int delay)
        {
            UIService.ShowWaitProgress(message, delay);
        }

        public void Dispose()
        {
            UIService.HideWaitProgress();
        }
    }
}
