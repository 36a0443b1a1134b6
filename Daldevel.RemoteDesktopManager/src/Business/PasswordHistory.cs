using System;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A password an entry held before, as the data source keeps it.
    /// </summary>
    public class PasswordHistory
    {
        public DateTime ModifiedDate { get; set; }

        public string Password { get; set; }
    }
}
