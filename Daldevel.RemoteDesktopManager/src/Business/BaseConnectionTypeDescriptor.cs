namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// What every kind of entry can say of itself: its name.
    /// </summary>
    public abstract class BaseConnectionTypeDescriptor : IConnectionTypeDescriptor
    {
        public abstract string Name { get; }

        public virtual string TypeName(Connection connection)
        {
            return Name;
        }
    }
}
