/*
 * Which application is running, as ApplicationDescriptor.ApplicationType reports it.
 */
namespace Daldevel.RemoteDesktopManager
{
    public enum ApplicationType
    {
        RemoteDesktopManager,
        Agent,
        HubImporter
    }
}
