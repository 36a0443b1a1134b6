/*
 * Gives access to the user's private vault, forwarding most work to the static
 * PrivateConnectionManager and exposing that manager's Engine and IsCurrent as properties.
 */
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Common;
using Daldevel.RemoteDesktopManager.Managers;
using System.Collections.Generic;

namespace Daldevel.RemoteDesktopManager.Services
{
    public class PrivateConnectionService : IPrivateConnectionService
    {
        public ConnectionEngine Engine => PrivateConnectionManager.Engine;
        public bool IsCurrent => PrivateConnectionManager.IsCurrent;
        public string ServiceName => "PersonalConnectionService";

        public PrivateSearchStringResult FindConnectionIDByName(ConnectionEngine engine, PrivateVaultSearchParameter parameters)
        {
            return PrivateConnectionManager.FindConnectionIDByName(engine, parameters);
        }
        /// <summary>
        /// Answers from the engine's context rather than from the manager, so engine must not be
        /// null. A null engine throws NullReferenceException.
        /// </summary>
        public bool IsSupported(ConnectionEngine engine)
        {
            return engine.Context.IsUserVaultSupported;
        }

        public void Refresh(ConnectionEngine engine)
        {
            PrivateConnectionManager.Refresh(engine);
        }

        /// <summary>
        /// Always passes false for the manager's two trailing flags, so callers of this service
        /// cannot set them.
        /// </summary>
        public string SelectConnectionFromList(ConnectionEngine engine, List<string> connectionIDs)
        {
            return PrivateConnectionManager.SelectConnectionFromList(engine, connectionIDs, false, false);
        }
    }
}
