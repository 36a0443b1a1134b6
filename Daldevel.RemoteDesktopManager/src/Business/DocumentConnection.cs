/*
 * A document entry's kind and subtype, its file name, and where its content lives.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class DocumentConnection
    {
        public DocumentType DocumentType { get; set; }

        public string ConnectionSubType { get; set; }

        public string FileName { get; set; }

        public DocumentDataMode DocumentDataMode { get; set; }
    }
}
