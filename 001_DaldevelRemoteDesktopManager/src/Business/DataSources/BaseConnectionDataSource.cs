using System;

namespace Daldevel.RemoteDesktopManager.Business.DataSources
{
    /// <summary>
    /// A data source of entries, as kept in the options.
    /// </summary>
    public class BaseConnectionDataSource
    {
        public Guid ID { get; set; } = Guid.NewGuid();

        public DataSourceType DataSourceType { get; set; }

        public bool IsLogged { get; protected set; }

        public virtual void Logoff()
        {
            this.IsLogged = false;
        }
    }
}
