using System;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A PM Pro API token kept on this computer for a data source; entries refer to it by its ID
    /// so that the token itself stays out of the shared data source.
    /// </summary>
    public class PMProToken
    {
        public Guid ID { get; set; } = Guid.NewGuid();

        public Guid DataSourceID { get; set; }

        public string Name { get; set; }

        public string Token { get; set; }
    }
}
