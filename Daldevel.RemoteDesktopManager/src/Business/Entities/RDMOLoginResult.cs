namespace Daldevel.RemoteDesktopManager.Business.Entities
{
    /// <summary>
    /// The online service's answer to a login.
    /// </summary>
    public enum RDMOLoginResult
    {
        Valid,
        InvalidCredentials,
        UserIsLockedOut,
        UserNotFound,
        UserNotApproved,
        BadSourceRef
    }
}
