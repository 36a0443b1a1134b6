/*
 * Declares the service for the user's private vault: it holds its own ConnectionEngine, tells
 * whether an engine supports the vault, refreshes it, finds entry IDs by name and selects one ID
 * from a list.
 */
using System.Collections.Generic;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Common;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Services
{
    /// <summary>
    /// The user's private vault beside the data source.
    /// </summary>
    public interface IPrivateConnectionService
    {
        string ServiceName { get; }

        ConnectionEngine Engine { get; }

        bool IsCurrent { get; }

        PrivateSearchStringResult FindConnectionIDByName(ConnectionEngine engine, PrivateVaultSearchParameter parameters);

        bool IsSupported(ConnectionEngine engine);

        void Refresh(ConnectionEngine engine);

        string SelectConnectionFromList(ConnectionEngine engine, List<string> connectionIDs);
    }
}
