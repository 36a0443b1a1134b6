using System;
using System.Diagnostics;
using Daldevel.RemoteDesktopManager.Business;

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
        /// Logs the message only when the options' debug level includes the level given.
        /// </summary>
        public static void LogDebug(string message, DebugLevel level)
        {
            if (OptionManager.Options.IsDebugLevel(level))
            {
                Trace.WriteLine(message, "Debug");
            }
        }

        /// <summary>
        /// Logs the private key the key agent signed with.
        /// </summary>
        public static void LogKeyAgentKeyUsed(string key)
        {
            Trace.WriteLine("Key agent: key used: " + key, "KeyAgent");
        }

        public static void LogSilentError(string message)
        {
            Trace.WriteLine(message, "Error");
        }

        public static void LogError(string message)
        {
            Trace.WriteLine(message, "Error");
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
        /// Writes a line to the activity log of an entry (category "Connection"): the data source,
        /// repository and entry it is about and what happened. With ignoreErrors, a log that fails
        /// does not stop the work it reports.
        /// </summary>
        public static void LogConnectionInformation(ConnectionEngine engine, LogConnectionInformationInfo info, bool ignoreErrors)
        {
            try
            {
                Trace.WriteLine($"{info.DataSourceID} {info.RepositoryID} {info.Connection?.ID}: {info.Message}", "Connection");
            }
            catch (Exception) when (ignoreErrors)
            {
                // The work the line reports is done; only its log line is lost.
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
