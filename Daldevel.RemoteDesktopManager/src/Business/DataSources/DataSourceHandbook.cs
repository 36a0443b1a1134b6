using System.IO;
using System.Linq;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Business.DataSources
{
    /// <summary>
    /// The documentation pages of a data source's entries, kept in an XML file beside the data
    /// source's own; a data source with no file of its own has none.
    /// </summary>
    public class DataSourceHandbook
    {
        private readonly BaseConnectionDataSource dataSource;

        public DataSourceHandbook(BaseConnectionDataSource dataSource)
        {
            this.dataSource = dataSource;
        }

        public bool IsSupported => dataSource.DataSourceType == DataSourceType.Xml && !string.IsNullOrEmpty(dataSource.FileName);

        public string FileName => dataSource.FileName + ".handbook.xml";

        public ConnectionHandbookPage[] GetHandbookPages(Connection connection)
        {
            if (!IsSupported || !File.Exists(FileName))
            {
                return null;
            }

            return SerializationManager.LoadObjectFromFile<ConnectionHandbookPage[]>(FileName).Where(p => p.ConnectionID == connection.ID).ToArray();
        }
    }
}
