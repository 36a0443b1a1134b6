using System;

namespace Daldevel.RemoteDesktopManager
{
    /// <summary>
    /// The user canceled while an entry was being opened or its credentials resolved.
    /// </summary>
    public class UserCancelConnectionException : Exception
    {
        public UserCancelConnectionException() : base("The user canceled.")
        {
        }
    }
}
