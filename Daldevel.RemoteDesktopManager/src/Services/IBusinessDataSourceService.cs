using System;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Services
{
    /// <summary>
    /// What the business layer knows of a data source that another library (such as the hub) provides.
    /// </summary>
    public interface IBusinessDataSourceService
    {
        Guid? DataSourceID { get; set; }

        DataSourceSettings DataSourceSettings { get; set; }

        string GlobalRepositoryID { get; set; }

        bool IsOffline { get; set; }

        bool MustResolveSensitiveProperties { get; }

        string PrivateRepositoryID { get; set; }

        string RepositoryID { get; set; }

        bool SupportRemoteTRPRecording { get; set; }

        bool SupportRepositories { get; set; }

        TimeZoneInfo TimeZone { get; set; }
    }
}
