namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// What the running application is: its name and its kind.
    /// </summary>
    public abstract class ApplicationDescriptor
    {
        public abstract string ApplicationName { get; }

        public abstract ApplicationType ApplicationType { get; }
    }
}
