namespace Daldevel.Hub.Clients;

/// <summary>
/// The status of a hub call that returns no content.
/// </summary>
public class HubResponse
{
	public int StatusCode { get; set; }
}
