namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The LastPass trusted-device token of a user.
    /// </summary>
    public class LastPassTrustDeviceToken
    {
        public string UserName { get; set; }

        public string Token { get; set; }
    }
}
