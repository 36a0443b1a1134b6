namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// An object that finishes its own loading once it has been read back from XML.
    /// </summary>
    public interface ISerializationEvents
    {
        void AfterDeserialization();
    }
}
