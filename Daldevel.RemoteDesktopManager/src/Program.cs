using System.IO;
using AppKit;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// The program's start: the two initialization phases, then the application's run loop, which
    /// raises the heartbeat and the ticks until the application is terminated or its input ends.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            bool firstLaunch = !File.Exists(FileManager.OptionFileName);

            int? exitCode = ApplicationManager.InitializePhaseOne(args);
            if (exitCode.HasValue)
            {
                return exitCode.Value;
            }

            ApplicationManager.InitializePhaseTwo(args, firstLaunch);

            NSApplication application = NSApplication.SharedApplication;
            application.Heartbeat += ApplicationManager.OnApplicationHeartbeat;
            application.Heartbeat += (sender, e) => TickManager.Tick();
            application.Heartbeat += (sender, e) => SyncTypeManager.Tick(EngineCurrencyManager.DataSourceEngine);
            application.Run();

            ApplicationManager.OnApplicationClosing();
            ApplicationManager.Dispose();
            return 0;
        }
    }
}
