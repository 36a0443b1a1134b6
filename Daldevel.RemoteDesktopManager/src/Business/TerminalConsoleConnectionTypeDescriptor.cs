/*
 * Describes the terminal console kind, named "Terminal", as a terminal-category type with no host
 * that supports embedded sessions, each value fixed.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class TerminalConsoleConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.TerminalConsole;

        public override string Name => "Terminal";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Terminal;

        public override bool HasHost => false;

        public override bool SupportEmbedded => true;
    }
}
