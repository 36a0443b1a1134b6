using System;
using System.Diagnostics;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Writes the application's log lines to the trace listeners.
    /// </summary>
    public static class LogManager
    {
        public static void LogDebug(Exception ex)
        {
            Trace.WriteLine(ex.ToString(), "Debug");
        }

        public static void LogDebug(string message)
        {
            Trace.WriteLine(message, "Debug");
        }

        /// <summary>
        /// Logs an error without showing it to the user.
        /// </summary>
        public static void LogSilentError(Exception ex)
        {
            Trace.WriteLine(ex.ToString(), "Error");
        }

        /// <summary>
        /// Logs an error without showing it and without the error handling that could fail in turn,
        /// for the errors met while handling others.
        /// </summary>
        public static void LogSilentErrorWithoutErrorHandling(Exception ex)
        {
            try
            {
                Trace.WriteLine(ex.ToString(), "Error");
            }
            catch (Exception)
            {
                // Nothing is left to report the failure to.
            }
        }

        /// <summary>
        /// Records in the activity log that an entry of the engine's data source was exported.
        /// </summary>
        public static void LogConnectionExported(ConnectionEngine engine, Business.Connection connection, Business.LogConnectionExportedFormat format)
        {
            Trace.WriteLine($"Entry \"{connection.Name}\" ({connection.ID}) of data source {engine.DataSource.ID} exported ({format})", "Activity");
        }
    }
}
