/*
 * Converts vault kinds between the Hub client enum and the RemoteDesktopManager enum, and tells
 * which Hub kinds count as shared. The two conversions are not exact inverses: the Hub's
 * LegacySharedVault maps to the RDM Shared kind, and converting that back yields plain Shared.
 */
using Daldevel.Hub.Clients;
using Daldevel.RemoteDesktopManager.Business;
using System;

namespace Daldevel.Hub.Clients;

public static class VaultTypeExtensions
{
    /// <summary>
    /// Personal counts as shared here along with Shared; every other value, LegacySharedVault
    /// included, returns false.
    /// </summary>
    public static bool IsShared(this VaultType vaultType)
    {
        return vaultType == VaultType.Shared || vaultType == VaultType.Personal;
    }

    public static VaultType ToHubVaultType(this RemoteDesktopManager.VaultType vaultType)
    {
        // Any RDM value other than the three listed throws, so a new RDM kind needs its own arm
        // here.
        return vaultType switch
        {
            RemoteDesktopManager.VaultType.Local => VaultType.Local,
            RemoteDesktopManager.VaultType.Personal => VaultType.Personal,
            RemoteDesktopManager.VaultType.Shared => VaultType.Shared,
            _ => throw new ArgumentOutOfRangeException()
        };
    }

    public static RemoteDesktopManager.VaultType ToRDMVaultType(this VaultType vaultType)
    {
        return vaultType switch
        {
            VaultType.Local => RemoteDesktopManager.VaultType.Local,
            VaultType.Shared => RemoteDesktopManager.VaultType.Shared,
            VaultType.LegacySharedVault => RemoteDesktopManager.VaultType.Shared,
            VaultType.Personal => RemoteDesktopManager.VaultType.Personal,
            _ => throw new ArgumentOutOfRangeException()
        };
    }
}
