/*
 * Holds the per-user login records that the hub code shares, and resolves the settings needed to
 * refresh tokens. Records live in a static list, and callers find one by matching its email. The
 * token endpoint is read from the authority's discovery document once and then cached on the
 * record.
 */
using Daldevel.Cryptography;
using Daldevel.Utils;
using Hub.Core;
using IdentityModel.Client;

namespace Daldevel.Hub.Core.Authentication;

public class LucidAuthenticationInformation
{
	public string AccessToken { get; set; } = null!;
		
	public string Authority { get; set; } = null!;
		
	public string ClientID { get; set; } = null!;
		
	public string CurrentUserEmail { get; set; } = null!;
		
	public Guid CurrentUserId { get; set; }
		
	public string? EncryptedUserPrivateKey { get; set; }
		
	public HttpClient HttpClient { get; set; } = null!;
		
	public KeyPair KeyPair { get; set; } = null!;
		
	public string RefreshToken { get; set; } = null!;

	public string? TokenEndpoint { get; set; }
}

public static class LucidAuthenticationManager
{
	public static IHubCoreService? HubCoreService { get; set; }
		
	/// <summary>
	/// Lookups elsewhere take the first record with a matching email, so a duplicate email hides
	/// any later entries.
	/// </summary>
	public static List<LucidAuthenticationInformation> LucidAuthenticationInformations { get; set; } = [];
		
	public static (string Authority, string ClientId, string RedirectUri) 
		GetLoginParameters(string host, bool isStaging = false)
	{
		// Staging login is used only when the machine name contains "DALDEVEL" and the host or the
		// flag indicates staging.
		if (Environment.MachineName.Contains("DALDEVEL", StringComparison.OrdinalIgnoreCase) &&
		    (host.Contains(".xyz", StringComparison.OrdinalIgnoreCase) || host.Contains("localhost", StringComparison.OrdinalIgnoreCase) || isStaging))
		{
			return ("https://login.staging.example", "<staging-client-id>", "https://login.staging.example/op/success");
		}

		// Any other combination gets the production values, including a staging host on a machine
		// whose name lacks the marker.
		return ("https://login.vendor.example", "<production-client-id>", "https://login.vendor.example/op/success");
	}
	
	public static async Task<string> GetTokenEndpoint(string username)
	{
		LucidAuthenticationInformation? lucidAuthInformation = LucidAuthenticationManager.LucidAuthenticationInformations.FirstOrDefault(a => a.CurrentUserEmail == username);
		if (lucidAuthInformation == null)
		{
			return string.Empty;
		}

		// An empty or missing endpoint triggers discovery. Once the endpoint is set, later calls
		// skip the network.
		if (string.IsNullOrEmpty(lucidAuthInformation.TokenEndpoint))
		{
			HttpClient client = HttpUtils.CreateHttpClient();
		    
			DiscoveryDocumentResponse disco = await client.GetDiscoveryDocumentAsync(new DiscoveryDocumentRequest
			{
				Address = lucidAuthInformation.Authority,
				Policy = { }
			});

			if (disco.IsError)
			{
				// On a discovery error nothing is cached, so the next call tries discovery again.
				return string.Empty;
			}

			lucidAuthInformation.TokenEndpoint = disco.TokenEndpoint;
		}

		return lucidAuthInformation.TokenEndpoint;
	}
}
