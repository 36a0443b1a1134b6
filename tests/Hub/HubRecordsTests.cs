/*
 * Checks the extension methods that translate vault types between the hub client's enum and the
 * desktop program's enum. It also checks the methods that turn connection types into entry types
 * and PAM schedule settings into time spans. Each fact builds its values inline and compares the
 * mapped results. Enum values with no mapping must throw rather than fall back to a default.
 */
using Daldevel.Hub.Clients;
using Daldevel.RemoteDesktopManager;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.Server.Managers.Pam.Enums;
using Xunit;
using HubVaultType = Daldevel.Hub.Clients.VaultType;
using VaultType = Daldevel.RemoteDesktopManager.VaultType;

namespace Daldevel.Tests.Hub;

public class HubRecordsTests
{
    [Fact]
    public void VaultTypes_MapBothWaysAndTellShared()
    {
        Assert.Equal(HubVaultType.Personal, VaultType.Personal.ToHubVaultType());
        Assert.Equal(VaultType.Shared, HubVaultType.LegacySharedVault.ToRDMVaultType());
        Assert.Equal(VaultType.Local, HubVaultType.Local.ToRDMVaultType());
        // IsShared is asserted true for Personal and false for LegacySharedVault, so any change to
        // IsShared must keep exactly these two answers.
        Assert.True(HubVaultType.Personal.IsShared());
        Assert.False(HubVaultType.LegacySharedVault.IsShared());
        // The value 99 has no mapping in either direction, and each direction must refuse it with
        // ArgumentOutOfRangeException.
        Assert.Throws<ArgumentOutOfRangeException>(() => ((VaultType)99).ToHubVaultType());
        Assert.Throws<ArgumentOutOfRangeException>(() => ((HubVaultType)99).ToRDMVaultType());
    }

    [Fact]
    public void ConnectionTypes_GiveEntryTypesAndSchedules()
    {
        Connection pamSecret = new() { ConnectionType = ConnectionType.PAMCredentials };
        // A PAM credential keeps its heartbeat under PAMProvider, while a session keeps it under
        // PAM, and the schedule conversion must read the one that matches the connection type.
        pamSecret.PAMProvider.Heartbeat = new PamHeartbeat { ScheduleMode = HeartbeatScheduleMode.Interval, ScheduleFrequencyUnit = HeartbeatFrequencyUnit.Minutes, ScheduleFrequency = 90 };
        Connection session = new() { ConnectionType = ConnectionType.RemoteDesktop };
        session.PAM.Heartbeat = new PamHeartbeat { ScheduleMode = HeartbeatScheduleMode.Interval, ScheduleFrequencyUnit = HeartbeatFrequencyUnit.Days, ScheduleFrequency = 2 };
        Connection manual = new() { ConnectionType = ConnectionType.RemoteDesktop };
        // Only the frequency is set here, so the schedule mode stays at its start value, and that
        // must give no time span at all.
        manual.PAM.Heartbeat.ScheduleFrequency = 5;

        Assert.Equal(EntryType.PamCredential, ConnectionType.PAMCredentials.ToEntryType());
        Assert.Equal(EntryType.SshKey, ConnectionType.HubSSHKey.ToEntryType());
        // Connection types without a matching entry type give Unknown instead of throwing.
        Assert.Equal(EntryType.Unknown, ConnectionType.RemoteDesktop.ToEntryType());
        Assert.Equal(TimeSpan.FromMinutes(90), pamSecret.HeartbeatScheduleToTimeSpan());
        Assert.Equal(TimeSpan.FromDays(2), session.HeartbeatScheduleToTimeSpan());
        Assert.Null(manual.HeartbeatScheduleToTimeSpan());
        // Password rotation reads the unit and frequency of the PamConnection itself: 6 with Hours
        // gives six hours.
        Assert.Equal(TimeSpan.FromHours(6), new PamConnection { ScheduleFrequencyUnit = PamResetPasswordFrequencyUnit.Hours, ScheduleFrequency = 6 }.PasswordRotationScheduleToTimeSpan());
    }
}
