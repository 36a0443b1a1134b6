namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// The descriptor of the desktop program itself.
    /// </summary>
    public class RemoteDesktopManagerDescriptor : ApplicationDescriptor
    {
        public override string ApplicationName => "Daldevel Remote Connection Manager";

        public override ApplicationType ApplicationType => ApplicationType.RemoteDesktopManager;
    }
}
