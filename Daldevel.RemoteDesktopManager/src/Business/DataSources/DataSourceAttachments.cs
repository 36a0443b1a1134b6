using System.Collections.Generic;
using System.IO;
using System.Linq;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Business.DataSources
{
    /// <summary>
    /// The files attached to a data source's entries, kept with their content in an XML file
    /// beside the data source's own. The lists handed out carry no content; GetDocument reads it.
    /// </summary>
    public class DataSourceAttachments
    {
        private readonly BaseConnectionDataSource dataSource;

        public DataSourceAttachments(BaseConnectionDataSource dataSource)
        {
            this.dataSource = dataSource;
        }

        public string FileName => string.IsNullOrEmpty(dataSource.FileName) ? null : dataSource.FileName + ".attachments.xml";

        public List<AttachmentItem> GetAttachments(Connection connection)
        {
            return GetPrivateAttachments(connection, PrivateAttachmentType.None);
        }

        public List<AttachmentItem> GetPrivateAttachments(Connection connection, PrivateAttachmentType type)
        {
            var attachments = Load().Where(a => a.ConnectionID == connection.ID && a.PrivateType == type).ToList();
            attachments.ForEach(a => a.AttachmentData = null);
            return attachments;
        }

        /// <summary>
        /// The content of the attachment; with setOnAttachment, also put on the attachment.
        /// </summary>
        public byte[] GetDocument(AttachmentItem attachment, bool setOnAttachment)
        {
            var data = Load().FirstOrDefault(a => a.ID == attachment.ID)?.AttachmentData;
            if (setOnAttachment)
            {
                attachment.AttachmentData = data;
            }

            return data;
        }

        private AttachmentItem[] Load()
        {
            return FileName != null && File.Exists(FileName) ? SerializationManager.LoadObjectFromFile<AttachmentItem[]>(FileName) : new AttachmentItem[0];
        }
    }
}
