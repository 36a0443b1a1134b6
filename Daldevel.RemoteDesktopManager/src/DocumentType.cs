/*
 * Lists five values, Pdf first; Pdf, value zero, is the default.
 */
namespace Daldevel.RemoteDesktopManager
{
    public enum DocumentType
    {
        Pdf,
        Text,
        Image,
        Word,
        Excel
    }
}
