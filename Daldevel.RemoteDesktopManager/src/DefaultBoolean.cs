namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// A yes/no setting that may also be left to its default.
    /// </summary>
    public enum DefaultBoolean
    {
        Default,
        True,
        False
    }
}
