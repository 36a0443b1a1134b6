// Stand-in for AppKit's NSApplication: the shared instance, its appearance and a run loop that raises the heartbeat until terminated or input ends.
namespace AppKit
{
    public class NSApplication
    {
        private DateTime lastHeartbeat = DateTime.MinValue;
        private bool terminated;

        public static NSApplication SharedApplication { get; } = new NSApplication();

        /// <summary>Null follows the system's light or dark setting.</summary>
        public NSAppearance Appearance { get; set; }

        /// <summary>Raised once per turn of the run loop, and by Application.DoEvents when a turn is due.</summary>
        public event EventHandler Heartbeat;

        public TimeSpan HeartbeatInterval { get; set; } = TimeSpan.FromSeconds(1);

        public bool IsRunning { get; private set; }

        /// <summary>True once standard input has ended and each of its lines has been read: no answer comes any more.</summary>
        public bool InputEnded => ConsoleInput.HasEnded();

        /// <summary>Raises the heartbeat once per interval until Terminate is called or standard input ends.</summary>
        public void Run()
        {
            terminated = false;
            IsRunning = true;
            try
            {
                while (!terminated)
                {
                    RaiseHeartbeat();

                    if (terminated || ConsoleInput.WaitForEnd(HeartbeatInterval))
                    {
                        break;
                    }
                }
            }
            finally
            {
                IsRunning = false;
            }
        }

        public void Terminate(object sender)
        {
            terminated = true;
        }

        /// <summary>Raises the heartbeat when a turn is due, also from inside a heartbeat (as a nested run loop would).</summary>
        internal void ProcessPendingEvents()
        {
            if (DateTime.UtcNow - lastHeartbeat >= HeartbeatInterval)
            {
                RaiseHeartbeat();
            }
        }

        private void RaiseHeartbeat()
        {
            lastHeartbeat = DateTime.UtcNow;
            Heartbeat?.Invoke(this, EventArgs.Empty);
        }
    }
}
