using System.Xml.Serialization;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// What the program's own entry file (.rdm) holds: the exported entries, with their
    /// attachments and documentation pages when these were included.
    /// </summary>
    [XmlRoot("RDMExport")]
    public class ConnectionExportContent
    {
        [XmlArrayItem("Connection")]
        public Connection[] Connections { get; set; } = new Connection[0];

        [XmlArrayItem("Attachment")]
        public AttachmentItem[] Attachments { get; set; } = new AttachmentItem[0];

        [XmlArrayItem("HandbookPage")]
        public ConnectionHandbookPage[] HandbookPages { get; set; } = new ConnectionHandbookPage[0];
    }
}
