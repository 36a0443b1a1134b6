namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes command line sessions.
    /// </summary>
    public class CommandLineConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
