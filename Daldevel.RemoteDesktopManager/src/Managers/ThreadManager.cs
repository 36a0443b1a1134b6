using System;
using System.Threading.Tasks;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Runs work meant for the UI thread. The host here draws nothing and has no UI thread of its
    /// own: the work runs one at a time, on the caller's thread unless asked to run apart.
    /// </summary>
    public static class ThreadManager
    {
        private static readonly object uiLock = new object();

        /// <summary>
        /// With runAsync, the work runs on its own task and this returns at once. With
        /// catchErrors, an error is logged instead of thrown, and with showErrors it is also shown.
        /// </summary>
        public static void Invoke(Action action, bool runAsync, bool catchErrors, bool showErrors)
        {
            if (runAsync)
            {
                Task.Run(() => Invoke(action, false, catchErrors, showErrors));
                return;
            }

            lock (uiLock)
            {
                try
                {
                    action();
                }
                catch (Exception ex) when (catchErrors)
                {
                    LogManager.LogSilentError(ex);

                    if (showErrors)
                    {
                        UIManager.ShowErrorMessage(ex.Message);
                    }
                }
            }
        }
    }
}
