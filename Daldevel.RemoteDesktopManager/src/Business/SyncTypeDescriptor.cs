using System;
using System.Collections.Generic;
using System.Linq;
using Daldevel.RemoteDesktopManager.Business.Connectors.Results;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Properties;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A kind of synchronizer: it reads the records of a source outside the data source (Sync)
    /// and asks, through the result, for the entries that bring the data source in line with it.
    /// An instance bound to an engine (NewInstance) does one run.
    /// </summary>
    public abstract class SyncTypeDescriptor : BaseConnectionTypeDescriptor
    {
        public ConnectionEngine Engine { get; private set; }

        public abstract SyncConnectionType ConnectionType { get; }

        public virtual string SubType => string.Empty;

        /// <summary>
        /// Whether the entries it creates may take their settings from a template group.
        /// </summary>
        public virtual bool SupportTemplateGroup => true;

        public virtual SyncTypeDescriptor NewInstance(ConnectionEngine engine)
        {
            var copy = (SyncTypeDescriptor)MemberwiseClone();
            copy.Engine = engine;
            return copy;
        }

        public abstract void Sync(SyncConnectionResult result, Connection connection);

        /// <summary>
        /// Puts the values the source gives (found) on the entry; true when one of them changed.
        /// </summary>
        protected abstract bool Update(Connection entry, Connection found);

        /// <summary>
        /// Reads the entries the source gives and compares them with those the synchronizer created
        /// before (their CreationSource is its ID), matched by kind and name, and adds the action
        /// that follows to the result: changed entries are updated; an entry of the same kind and
        /// name in the destination group that no synchronizer created is taken over; the others
        /// are new, with the groups of the destination path. The entries the source no longer holds
        /// are deleted, moved, expired or kept as the synchronizer's mismatch setting says. Then its
        /// task is completed. A source that can't be read is logged and shown (unless the
        /// synchronizer is silent), and its task completed with no action.
        /// </summary>
        protected void Synchronize(SyncConnectionResult result, Connection synchronizer, Func<IEnumerable<Connection>> read)
        {
            List<Connection> found;

            try
            {
                found = read().ToList();
            }
            catch (Exception ex)
            {
                LogManager.LogSilentError(ex);

                if (!synchronizer.Sync.IsSilent)
                {
                    UIManager.ShowErrorMessage(string.Format(MsgResources.UnableToExecuteX, synchronizer.Name), ex.Message);
                }

                result.CompleteTask();
                return;
            }

            var creationSource = synchronizer.ID.ToString();
            var group = string.IsNullOrEmpty(synchronizer.Sync.DestinationGroup) ? synchronizer.Group : synchronizer.Sync.DestinationGroup;
            var existing = Engine.Connections;
            var own = existing.Where(c => c.CreationSource == creationSource).ToList();
            var action = new SyncConnectionAction(synchronizer);
            var added = new List<Connection>();
            var updated = new List<Connection>();
            var newConnections = new List<Connection>();

            foreach (var entry in found)
            {
                var match = own.FirstOrDefault(c => IsSame(c, entry));

                if (match != null)
                {
                    own.Remove(match);
                    var copy = match.Copy();

                    if (Update(copy, entry))
                    {
                        updated.Add(copy);
                    }

                    continue;
                }

                var other = existing.FirstOrDefault(c => string.IsNullOrEmpty(c.CreationSource) && IsSame(c, entry) && string.Equals(c.Group ?? string.Empty, group ?? string.Empty, StringComparison.OrdinalIgnoreCase));

                if (other != null)
                {
                    var copy = other.Copy();
                    copy.CreationSource = creationSource;
                    Update(copy, entry);
                    added.Add(copy);
                    continue;
                }

                entry.Group = group;
                entry.CreationSource = creationSource;
                newConnections.Add(entry);
            }

            if (newConnections.Count > 0 && !string.IsNullOrEmpty(group))
            {
                var path = string.Empty;

                foreach (var part in group.Split('\\'))
                {
                    path = path.Length == 0 ? part : path + "\\" + part;
                    newConnections.Add(new Connection { ConnectionType = RemoteDesktopManager.ConnectionType.Group, Name = part, Group = path });
                }
            }

            var mismatches = own.Select(c => c.Copy()).ToArray();

            switch (synchronizer.Sync.EntryMismatchAction)
            {
                case SyncEntryMismatchAction.Delete:
                    action.DeletedConnections = mismatches;
                    break;
                case SyncEntryMismatchAction.Move:
                    action.MovedConnections = mismatches;
                    break;
                case SyncEntryMismatchAction.Expire:
                    action.ExpiredConnections = mismatches;
                    break;
            }

            action.AddedItemIDConnections = added.ToArray();
            action.UpdatedConnections = updated.ToArray();
            action.NewConnections = newConnections.ToArray();
            result.AddAction(action);
            result.CompleteTask();
        }

        private static bool IsSame(Connection connection, Connection found)
        {
            return connection.ConnectionType == found.ConnectionType && string.Equals(connection.Name, found.Name, StringComparison.OrdinalIgnoreCase);
        }
    }
}
