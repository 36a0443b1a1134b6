namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes terminal sessions.
    /// </summary>
    public class TerminalConsoleConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
