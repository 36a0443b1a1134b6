/*
 * Progress text and questions asked before exporting entries or importing RDP files.
 */
namespace Daldevel.RemoteDesktopManager.Properties
{
    public static partial class MsgResources
    {
        /// <summary>
        /// The trailing ellipsis marks it as text shown while the export is still running.
        /// </summary>
        public static string Exporting => "Exporting...";
        public static string ExportIncludeAttachmentsAndDocumentation => "Include the attachments and the documentation?";
        public static string ExportIncludeCredentials => "Include the passwords and other credentials?";
        public static string ExportIncludeRelated => "Include the sub-entries and the credential entries used?";
        public static string ImportRDPcontent => "Import";
        /// <summary>
        /// The titles ImportRDPcontent and LinkToRDPfile name the two answers to this question.
        /// </summary>
        public static string LinkRDPOrImportContent => "Import the content of the RDP files, or link the entries to the files?";
        public static string LinkToRDPfile => "Link";
    }
}
