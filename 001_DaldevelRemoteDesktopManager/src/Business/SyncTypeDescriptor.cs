namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// One kind of synchronizer: the sync type and subtype it serves. Each run works on a fresh
    /// copy bound to the engine it runs for.
    /// </summary>
    public abstract class SyncTypeDescriptor : BaseConnectionTypeDescriptor
    {
        public abstract SyncConnectionType ConnectionType { get; }

        public virtual string SubType => string.Empty;

        public ConnectionEngine Engine { get; private set; }

        public virtual SyncTypeDescriptor NewInstance(ConnectionEngine engine)
        {
            var copy = (SyncTypeDescriptor)MemberwiseClone();
            copy.Engine = engine;
            return copy;
        }
    }
}
