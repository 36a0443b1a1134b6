using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Runs actions after a number of application ticks (one per heartbeat), once or repeatedly.
    /// </summary>
    public static class TickManager
    {
        private static readonly object tickLock = new object();
        private static readonly List<TickAction> tickActions = new List<TickAction>();

        public static long TickCount { get; private set; }

        /// <summary>
        /// Runs the action once, the given number of ticks from now, on the heartbeat's thread or,
        /// when runOnUIThread is false, in the background.
        /// </summary>
        public static void AddTickAction(int ticks, Action action, bool runOnUIThread)
        {
            lock (tickLock)
            {
                tickActions.Add(new TickAction(null, TickCount + Math.Max(ticks, 1), 0, action, runOnUIThread));
            }
        }

        /// <summary>
        /// Runs the action every interval ticks, never more often than every minimumInterval ticks,
        /// in place of the repeating action of the same name. An interval of zero or less stops it.
        /// </summary>
        public static void AddRepeatTickAction(string name, int interval, int minimumInterval, Action action)
        {
            lock (tickLock)
            {
                tickActions.RemoveAll(tickAction => tickAction.Name == name);
                if (interval > 0)
                {
                    int every = Math.Max(interval, minimumInterval);
                    tickActions.Add(new TickAction(name, TickCount + every, every, action, true));
                }
            }
        }

        /// <summary>
        /// Advances one tick and runs the actions that are due. A failing action is logged and
        /// does not stop the others.
        /// </summary>
        public static void Tick()
        {
            List<TickAction> due = new List<TickAction>();
            lock (tickLock)
            {
                TickCount++;
                foreach (TickAction tickAction in tickActions.ToArray())
                {
                    if (tickAction.DueTick <= TickCount)
                    {
                        due.Add(tickAction);
                        if (tickAction.Interval > 0)
                        {
                            tickAction.DueTick = TickCount + tickAction.Interval;
                        }
                        else
                        {
                            tickActions.Remove(tickAction);
                        }
                    }
                }
            }

            foreach (TickAction tickAction in due)
            {
                if (tickAction.RunOnUIThread)
                {
                    Run(tickAction.Action);
                }
                else
                {
                    Task.Run(() => Run(tickAction.Action));
                }
            }
        }

        private static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                LogManager.LogSilentError(ex);
            }
        }

        private sealed class TickAction
        {
            public TickAction(string name, long dueTick, int interval, Action action, bool runOnUIThread)
            {
                Name = name;
                DueTick = dueTick;
                Interval = interval;
                Action = action;
                RunOnUIThread = runOnUIThread;
            }

            public Action Action { get; }
            public long DueTick { get; set; }
            public int Interval { get; }
            public string Name { get; }
            public bool RunOnUIThread { get; }
        }
    }
}
