using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.RDMOProxy;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// The clients of the online service.
    /// </summary>
    public static class CloudManager
    {
        /// <summary>
        /// The client of the online account that online backup works through; null until an
        /// account is logged in.
        /// </summary>
        public static RDMOWebApiClient OnlineAccount { get; set; }

        public static RDMOWebApiClient CreateWebClient(ICloudDataSource dataSource, string userName)
        {
            return new RDMOWebApiClient(dataSource, userName);
        }
    }
}
