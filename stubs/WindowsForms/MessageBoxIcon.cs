// Stand-in for System.Windows.Forms.MessageBoxIcon, the message kind the Mac code still uses.
namespace System.Windows.Forms
{
    public enum MessageBoxIcon
    {
        None = 0,
        Error = 16,
        Question = 32,
        Warning = 48
    }
}
