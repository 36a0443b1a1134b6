using Newtonsoft.Json;

namespace Daldevel.Hub.Clients;

/// <summary>
/// The hub's API over the HttpClient it is given (which carries the authentication).
/// </summary>
public class HubClient
{
	private readonly string host;
	private readonly HttpClient httpClient;

	public HubClient(string host, HttpClient httpClient)
	{
		this.host = host.TrimEnd('/');
		this.httpClient = httpClient;
	}

	public async Task<string> GetVersionAsync()
	{
		using HttpResponseMessage response = await this.httpClient.GetAsync(this.host + "/api/version");
		response.EnsureSuccessStatusCode();
		return JsonConvert.DeserializeObject<string>(await response.Content.ReadAsStringAsync())!;
	}

	/// <summary>
	/// The signed-in user and the hub key encrypted to that user's public key; throws when the hub refuses.
	/// </summary>
	public async Task<AuthenticationResult?> PreLoginAsync()
	{
		using HttpResponseMessage response = await this.httpClient.PostAsync(this.host + "/api/prelogin", null);
		response.EnsureSuccessStatusCode();
		return JsonConvert.DeserializeObject<AuthenticationResult>(await response.Content.ReadAsStringAsync());
	}

	public async Task<HubResponse> LoginAsync()
	{
		using HttpResponseMessage response = await this.httpClient.PostAsync(this.host + "/api/login", null);
		return new HubResponse { StatusCode = (int)response.StatusCode };
	}
}
