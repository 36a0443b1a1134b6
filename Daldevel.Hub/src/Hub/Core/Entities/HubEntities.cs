/*
 * Plain data holders. One is the outcome of a hub sign-in; the other holds the data-source
 * settings the business layer reads for a hub source, which always asks for sensitive properties
 * to be resolved.
 */
using Daldevel.Hub.Clients;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Services;

namespace Daldevel.Hub.Core.Entities;

public class HubAuthenticationResponse
{
	public string? ErrorMessage { get; set; }

	/// <summary>
	/// Only code inside the assembly can set this, and the sign-in code fills it.
	/// </summary>
	public HubClient? HubClient { get; internal set; }

	public byte[]? HubKey { get; set; }

	public bool isSuccess { get; set; }

	public Version? ServerVersion { get; set; }
}

public class HubBusinessDataSourceService : IBusinessDataSourceService
{
	public Guid? DataSourceID { get; set; }

	public DataSourceSettings? DataSourceSettings { get; set; }

	public string? GlobalRepositoryID { get; set; }

	public bool IsOffline { get; set; }

	public bool MustResolveSensitiveProperties
	{
		get
		{
			return true;
		}
	}

	public string? PrivateRepositoryID { get; set; }

	public string? RepositoryID { get; set; }

	public bool SupportRemoteTRPRecording { get; set; }

	public bool SupportRepositories { get; set; }

	public TimeZoneInfo TimeZone { get; set; }
}
