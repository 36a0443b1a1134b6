using System;
using System.Collections.Generic;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.Entities;
using Daldevel.RemoteDesktopManager.Properties;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Temporary access to an entry the user's role does not let them use: the user asks for it,
    /// and the answer holds until it expires. The requests made are kept by entry.
    /// </summary>
    public static class TemporaryAccessManager
    {
        private static readonly Dictionary<Guid, AccessRequestEntity> requests = new Dictionary<Guid, AccessRequestEntity>();

        /// <summary>
        /// Drops the requests whose time is over.
        /// </summary>
        public static void RefreshCache(ConnectionEngine engine)
        {
            lock (requests)
            {
                foreach (var request in new List<AccessRequestEntity>(requests.Values))
                {
                    if (request.ExpirationDate <= DateTime.Now)
                    {
                        requests.Remove(request.ConnectionID);
                    }
                }
            }
        }

        /// <summary>
        /// Success when an approved request for the entry still holds. Otherwise, with
        /// promptRequest, the user is asked for one (Failure when they cancel or it is not
        /// approved yet; with showPending, a pending request is told of). Error when the user's
        /// role lacks the right temporary access is given under. With refresh, expired requests
        /// are dropped first.
        /// </summary>
        public static TemporaryAccessResult ValidateTemporaryAccess(ConnectionEngine engine, Connection connection, SecurityRoleRight right, bool promptRequest, bool showPending, bool refresh)
        {
            EngineCurrencyManager.AssertNotNull(ref engine, true);

            if (!engine.Role.HasAccess(connection, right))
            {
                return TemporaryAccessResult.Error;
            }

            if (refresh)
            {
                RefreshCache(engine);
            }

            AccessRequestEntity request;

            lock (requests)
            {
                requests.TryGetValue(connection.ID, out request);
            }

            if (request != null && request.Status == AccessRequestStatus.Approved && request.ExpirationDate > DateTime.Now)
            {
                return TemporaryAccessResult.Success;
            }

            if (!promptRequest)
            {
                return TemporaryAccessResult.Failure;
            }

            if (request != null && request.Status == AccessRequestStatus.Pending && request.ExpirationDate > DateTime.Now)
            {
                if (showPending)
                {
                    UIManager.ShowMessage(MsgResources.TheAccessRequestIsPending);
                }

                return TemporaryAccessResult.Failure;
            }

            request = UIManager.PromptGrantTemporaryAccess(engine, connection);

            if (request == null)
            {
                return TemporaryAccessResult.Failure;
            }

            request.ConnectionID = connection.ID;

            lock (requests)
            {
                requests[connection.ID] = request;
            }

            return request.Status == AccessRequestStatus.Approved ? TemporaryAccessResult.Success : TemporaryAccessResult.Failure;
        }
    }
}
