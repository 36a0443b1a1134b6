using System.Xml.Serialization;

namespace Daldevel.RemoteDesktopManager.Business.DataSources
{
    /// <summary>
    /// What a local XML data source file holds.
    /// </summary>
    [XmlRoot("DataSource")]
    public class XmlDataSourceContent
    {
        [XmlArrayItem("Connection")]
        public Connection[] Connections { get; set; } = new Connection[0];

        public Connection MyPersonalCredentials { get; set; }

        public Connection MyPrivilegedAccount { get; set; }

        public DataSourcePamSettings Pam { get; set; }
    }
}
