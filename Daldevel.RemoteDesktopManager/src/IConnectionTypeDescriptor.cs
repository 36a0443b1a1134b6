namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// A kind of entry (a connection type, a session tool type, a credential type): its name.
    /// </summary>
    public interface IConnectionTypeDescriptor
    {
        string Name { get; }
    }
}
