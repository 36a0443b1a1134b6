/*
 * Describes the file explorer kind through base descriptor overrides: FileTransfer category,
 * embedded and navigate-to support, and a GetUrl that reads the entry's Url.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Has no host: the entry's address is the folder it shows.
    /// </summary>
    public class FileExplorerConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.FileExplorer;

        public override string Name => "File explorer";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.FileTransfer;

        public override bool HasHost => false;

        public override bool SupportEmbedded => true;

        public override bool SupportNavigateTo => true;

        /// <summary>
        /// A null Url comes back as an empty string; any other value is returned unchanged.
        /// </summary>
        public override string GetUrl(Connection connection)
        {
            return connection.Url ?? string.Empty;
        }
    }
}
