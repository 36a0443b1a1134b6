namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// The file format entries are exported to: the program's own entry file (XML) or CSV.
    /// </summary>
    public enum ConnectionExportType
    {
        Rdm,
        Csv
    }
}
