// Stand-in for System.Windows.Forms.DialogResult, the dialog answer the Mac code still uses.
namespace System.Windows.Forms
{
    public enum DialogResult
    {
        None = 0,
        OK = 1,
        Cancel = 2,
        Retry = 4,
        Ignore = 5,
        Yes = 6,
        No = 7
    }
}
