namespace Daldevel.Rdp.Native;

/// <summary>
/// Tells which clipboard operation failed and why.
/// </summary>
public class ClipboardFailureEventArgs : EventArgs
{
    public ClipboardFailureEventArgs(string operation, Exception? exception = null)
    {
        Operation = operation;
        Exception = exception;
    }

    public string Operation { get; }

    public Exception? Exception { get; }
}
