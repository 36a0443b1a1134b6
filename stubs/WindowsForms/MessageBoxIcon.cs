// Stand-in for System.Windows.Forms.MessageBoxIcon, the message kind the Mac code still uses.
namespace System.Windows.Forms
{
    public enum MessageBoxIcon
    {
        None = 0,
        Hand = 16,
        Stop = 16,
        Error = 16,
        Question = 32,
        Exclamation = 48,
        Warning = 48,
        Asterisk = 64,
        Information = 64
    }
}
