using System;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class DocumentTypeManager
    {
        private const string EntryName = "Document";

        public static bool IsSupported(ConnectionEngine engine, DocumentConnection document)
        {
            return document != null && Enum.IsDefined(document.DocumentType);
        }

        public static EntryKindDescriptor Find(ConnectionEngine engine, DocumentType connectionType, string connectionSubType)
        {
            return Enum.IsDefined(connectionType) ? new EntryKindDescriptor(EntryName, connectionType.ToString(), connectionSubType) : null;
        }

        /// <summary>
        /// The program shows PDF, text and image documents itself.
        /// </summary>
        public static bool SupportEmbedded(ConnectionEngine engine, Connection connection)
        {
            var documentType = connection.Document.DocumentType;
            return documentType == DocumentType.Pdf || documentType == DocumentType.Text || documentType == DocumentType.Image;
        }

        /// <summary>
        /// Any document with a file can be opened by the program its kind of file belongs to.
        /// </summary>
        public static bool SupportExternal(ConnectionEngine engine, Connection connection)
        {
            return !string.IsNullOrEmpty(connection.Document.FileName);
        }
    }
}
