namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes shortcut sessions.
    /// </summary>
    public class ShortcutConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
