/*
 * The two formats, Rdm and Csv, that a connection log export can use.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public enum LogConnectionExportedFormat
    {
        Rdm,
        Csv
    }
}
