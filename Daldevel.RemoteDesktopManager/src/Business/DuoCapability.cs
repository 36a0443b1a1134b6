namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The second factor asked of Duo when none is chosen at the prompt.
    /// </summary>
    public enum DuoCapability
    {
        Push,
        Phone,
        Passcode
    }
}
