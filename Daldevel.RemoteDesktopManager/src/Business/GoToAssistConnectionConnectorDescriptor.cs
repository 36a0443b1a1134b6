namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Opens and closes goToAssist sessions.
    /// </summary>
    public class GoToAssistConnectionConnectorDescriptor : ConnectionConnectorDescriptor
    {
    }
}
