using System.Collections.Generic;
using System.Linq;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static partial class ImportExportManager
    {
        /// <summary>
        /// Removes the secrets the entry holds: passwords, one-time password keys and private keys.
        /// </summary>
        static void ClearCredentials(Connection connection)
        {
            connection.Password = null;
            connection.OTP = null;
            connection.MetaInformation.Password = null;
            connection.DataEntry.Password = null;
            connection.DataEntry.OTP = null;
            connection.Credentials.Password = null;
            connection.Credentials.OTPKey = null;
            connection.Credentials.PrivateKey = null;
            connection.Terminal.PrivateKey = null;
        }

        /// <summary>
        /// Adds the sub-entries of the exported entries, then the stored credential entries they
        /// use, each once, as copies; their secrets are cleared, or resolved when credentials are
        /// included.
        /// </summary>
        static void ExportRelatedConnections(ConnectionEngine engine, List<Connection> connectionList, List<Connection> childrenConnections, bool includeCredentials)
        {
            var related = new List<Connection>(childrenConnections);
            foreach (var connection in connectionList.Concat(childrenConnections).ToArray())
            {
                var credentialId = connection.ConnectionType == ConnectionType.DataEntry ? connection.DataEntry.CredentialConnectionID : connection.CredentialConnectionID;
                var credential = Connection.IsStaticCredentialID(credentialId) ? null : engine.FindConnectionEx(credentialId).Item2;
                if (credential != null && !related.Exists(c => c.ID == credential.ID))
                {
                    var clone = credential.Clone(keepId: true);
                    clone.Hub = null;
                    related.Add(clone);
                }
            }

            foreach (var connection in related.Where(r => !connectionList.Exists(c => c.ID == r.ID)))
            {
                if (!includeCredentials)
                {
                    ClearCredentials(connection);
                }
                else
                {
                    ActionManager.ResolveSensitivesAndPasswords(engine, connection);
                }

                connectionList.Add(connection);
            }
        }

        /// <summary>
        /// The documentation pages of the entries the user may read it for.
        /// </summary>
        static IEnumerable<ConnectionHandbookPage> PrepareHubHandbooksForExport(ConnectionEngine engine, List<Connection> connectionList)
        {
            return connectionList.Where(c => engine.Role.HasAccess(c, SecurityRoleRight.HandbookView))
                .SelectMany(c => engine.DataSource.Handbook.GetHandbookPages(c) ?? new ConnectionHandbookPage[0]).ToList();
        }

        /// <summary>
        /// The attachments of the entries, with those of their documentation pages when asked, that
        /// the user may export, with their content.
        /// </summary>
        static IEnumerable<AttachmentItem> PrepareHubAttachmentsForExport(ConnectionEngine engine, List<Connection> connectionList, bool includeHandbookAttachments)
        {
            var attachments = new List<AttachmentItem>();
            foreach (var connection in connectionList)
            {
                if (AttachmentManager.CanView(engine, connection))
                {
                    attachments.AddRange(engine.DataSource.Attachment.GetAttachments(connection));
                }

                if (includeHandbookAttachments && engine.Role.HasAccess(connection, SecurityRoleRight.HandbookView))
                {
                    attachments.AddRange(engine.DataSource.Attachment.GetPrivateAttachments(connection, PrivateAttachmentType.HandbookPage));
                }
            }

            attachments.RemoveAll(a => !engine.IsAdminOrVaultOwner && !a.Document.AllowExport);
            attachments.ForEach(a => engine.DataSource.Attachment.GetDocument(a, true));
            return attachments;
        }
    }
}
