namespace Daldevel.RemoteDesktopManager.Business.Entities
{
    /// <summary>
    /// A data source the user keeps on the online drive.
    /// </summary>
    public class RDMODriveDataSourceInfo
    {
        public string Name { get; set; }
    }
}
