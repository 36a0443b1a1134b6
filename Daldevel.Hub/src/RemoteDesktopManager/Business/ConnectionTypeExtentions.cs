/*
 * Derives schedule durations and entry kinds from connection settings. The heartbeat helper reads
 * the PAMProvider heartbeat for PAM credential connections and the PAM heartbeat for every other
 * connection type. It yields a duration only when that heartbeat runs on an interval. Both it and
 * the password rotation helper turn a unit and a count into a TimeSpan.
 */
using Daldevel.Hub.Clients;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.Server.Managers.Pam.Enums;
using System;

namespace Daldevel.RemoteDesktopManager.Business;

public static class ConnectionTypeExtentions
{
    /// <summary>
    /// Returns null when the chosen heartbeat's mode is not Interval or its unit is not Days, Hours
    /// or Minutes. For example, an Interval heartbeat with frequency 6 and unit Hours gives six
    /// hours.
    /// </summary>
    public static TimeSpan? HeartbeatScheduleToTimeSpan(this Connection connection)
    {
        return connection.ConnectionType == RemoteDesktopManager.ConnectionType.PAMCredentials
            ? connection.PAMProvider.Heartbeat.ScheduleMode == HeartbeatScheduleMode.Interval
                ? ToTimeSpan(connection.PAMProvider.Heartbeat.ScheduleFrequencyUnit,
                    connection.PAMProvider.Heartbeat.ScheduleFrequency)
                : null
            : connection.PAM.Heartbeat.ScheduleMode == HeartbeatScheduleMode.Interval
                ? ToTimeSpan(connection.PAM.Heartbeat.ScheduleFrequencyUnit, connection.PAM.Heartbeat.ScheduleFrequency)
                : null;
    }

    public static TimeSpan PasswordRotationScheduleToTimeSpan(this PamConnection pamConnection)
    {
        // This switch has no fallback arm, so a unit other than the three listed makes the switch
        // expression throw instead of returning a value.
        return pamConnection.ScheduleFrequencyUnit switch
        {
            RemoteDesktopManager.PamResetPasswordFrequencyUnit.Days => TimeSpan.FromDays(pamConnection.ScheduleFrequency),
            RemoteDesktopManager.PamResetPasswordFrequencyUnit.Hours => TimeSpan.FromHours(pamConnection.ScheduleFrequency),
            RemoteDesktopManager.PamResetPasswordFrequencyUnit.Minutes => TimeSpan.FromMinutes(pamConnection.ScheduleFrequency),
        };
    }

    public static EntryType ToEntryType(this RemoteDesktopManager.ConnectionType connectionType)
    {
        // Connection types without a matching arm map to EntryType.Unknown rather than throwing.
        return connectionType switch
        {
            RemoteDesktopManager.ConnectionType.Credentials => EntryType.Credential,
            RemoteDesktopManager.ConnectionType.PAMCredentials => EntryType.PamCredential,
            RemoteDesktopManager.ConnectionType.HubSecureNote => EntryType.SecureNote,
            RemoteDesktopManager.ConnectionType.HubSSHKey => EntryType.SshKey,
            RemoteDesktopManager.ConnectionType.HubServerCredential => EntryType.ServerConfiguration,
            RemoteDesktopManager.ConnectionType.WebBrowserCredentials => EntryType.WebAuth,
            _ => EntryType.Unknown,
        };
    }

    /// <summary>
    /// The frequency is used as given, so 0 yields TimeSpan.Zero and a negative count yields a
    /// negative duration.
    /// </summary>
    internal static TimeSpan? ToTimeSpan(HeartbeatFrequencyUnit unit, int frequency)
    {
        return unit switch
        {
            HeartbeatFrequencyUnit.Days => TimeSpan.FromDays(frequency),
            HeartbeatFrequencyUnit.Hours => TimeSpan.FromHours(frequency),
            HeartbeatFrequencyUnit.Minutes => TimeSpan.FromMinutes(frequency),
            _ => null,
        };
    }
}
