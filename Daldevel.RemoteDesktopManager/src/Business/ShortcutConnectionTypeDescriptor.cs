namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Has no host: the entry's address is the file, folder or address it opens.
    /// </summary>
    public class ShortcutConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.Shortcut;

        public override string Name => "Shortcut";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Other;

        public override bool HasHost => false;

        public override bool SupportCustomOpen => true;

        public override string GetUrl(Connection connection)
        {
            return connection.Url ?? string.Empty;
        }
    }
}
