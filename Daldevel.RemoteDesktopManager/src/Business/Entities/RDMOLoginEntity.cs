namespace Daldevel.RemoteDesktopManager.Business.Entities
{
    /// <summary>
    /// The result of a login to the online service; a valid login carries the session token.
    /// </summary>
    public class RDMOLoginEntity
    {
        public RDMOLoginResult Result { get; set; }

        public string Token { get; set; }
    }
}
