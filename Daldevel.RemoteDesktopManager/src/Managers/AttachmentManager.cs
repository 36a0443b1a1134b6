using System;
using System.Collections.Generic;
using System.Linq;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The files attached to entries, as the engine's data source keeps them.
    /// </summary>
    public static class AttachmentManager
    {
        public static bool CanView(ConnectionEngine engine, Connection connection)
        {
            return engine.Role.HasAccess(connection, SecurityRoleRight.AttachmentView);
        }

        public static List<AttachmentItem> GetAttachments(ConnectionEngine engine, Connection connection)
        {
            return engine.DataSource.Attachment.GetAttachments(connection);
        }

        /// <summary>
        /// The file embedded in a document entry, of the kind given when one is (its extension);
        /// with loadData, its content is read too. Null when the entry has none.
        /// </summary>
        public static AttachmentItem GetEmbeddedAttachment(ConnectionEngine engine, string connectionId, string subType, bool loadData)
        {
            var (_, connection) = engine.FindConnectionEx(connectionId);
            if (connection == null)
            {
                return null;
            }

            var attachment = engine.DataSource.Attachment.GetPrivateAttachments(connection, PrivateAttachmentType.EmbeddedDocument)
                .FirstOrDefault(a => string.IsNullOrEmpty(subType) || (a.FileName ?? string.Empty).EndsWith(subType, StringComparison.OrdinalIgnoreCase));
            if (attachment != null && loadData)
            {
                engine.DataSource.Attachment.GetDocument(attachment, true);
            }

            return attachment;
        }
    }
}
