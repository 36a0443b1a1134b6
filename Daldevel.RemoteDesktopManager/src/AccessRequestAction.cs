namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// What a temporary access request asks for.
    /// </summary>
    public enum AccessRequestAction
    {
        Open,
        View,
        Edit
    }
}
