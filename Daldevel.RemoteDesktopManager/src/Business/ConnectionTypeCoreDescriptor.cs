using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A built-in kind. Each engine works on its own copy (NewInstance, then LoadEngine), which
    /// resolves the variables of the entry's parameters against that engine.
    /// </summary>
    public abstract class ConnectionTypeCoreDescriptor : ConnectionTypeDescriptor
    {
        public ConnectionEngine Engine { get; private set; }

        public virtual ConnectionTypeDescriptor NewInstance()
        {
            var copy = (ConnectionTypeCoreDescriptor)MemberwiseClone();
            copy.Engine = null;
            return copy;
        }

        public void LoadEngine(ConnectionEngine engine)
        {
            Engine = engine;
        }

        public override string GetParameter(Connection connection)
        {
            return VariableManager.ReplaceVariables(Engine, connection.Parameter, connection, 0);
        }
    }
}
