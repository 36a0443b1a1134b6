/*
 * A message handler that sits under the hub HTTP client. It adds the user's bearer token and
 * platform headers to each request, and on a 401 it refreshes the token once and resends. The
 * user's record is looked up by email in the shared login list on every send, so token updates
 * written to that record reach later requests. Refresh failures are reported through the hub
 * manager's static exception callback and come back as empty strings rather than exceptions.
 */
using System.Net;
using System.Net.Http.Headers;
using Daldevel.Hub.Clients;
using Daldevel.Hub.Core.Authentication;
using Daldevel.Utils;
using IdentityModel.Client;

namespace Daldevel.Hub.Core.Delegate;

public class HubClientDelegate : DelegatingHandler
{
	private readonly string username;
	private readonly string version;

	public HubClientDelegate(string username, string version)
	{
		// Setting the inner handler here makes this delegate a complete handler chain for the
		// client, with gzip and deflate responses decompressed.
		InnerHandler = new HttpClientHandler()
		{
			AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate
		};
		this.username = username;
		this.version = version;
	}

	/// <summary>
	/// Returns the pair as (refresh token, access token). Both are empty on any failure, and
	/// SendAsync detects that by checking the access token.
	/// </summary>
	public async Task<(string, string)> RefreshTokenWithoutAuthenticationContext(string refreshToken)
	{
		HttpClient client = HttpUtils.CreateHttpClient();
		
		try
		{
			string tokenEndpoint = await LucidAuthenticationManager.GetTokenEndpoint(username);
			if (tokenEndpoint == string.Empty) // Cannot connect to the login service (offline)
			{
				HubAuthenticationManager.OnHandleException?.Invoke(this, new Exception("Unable to connect to Daldevel account."));
				return (string.Empty, string.Empty);
			}
		
			LucidAuthenticationInformation? lucidAuthInformation = LucidAuthenticationManager.LucidAuthenticationInformations.FirstOrDefault(a => a.CurrentUserEmail == username);
			if (lucidAuthInformation == null)
			{
				return (string.Empty, string.Empty);
			}
			
			var refreshTokenRequest = new RefreshTokenRequest()
			{
				Address = tokenEndpoint,
				ClientId = lucidAuthInformation.ClientID,
				ClientCredentialStyle = ClientCredentialStyle.PostBody,
				RefreshToken = refreshToken,
				Parameters =
				{
				}
			};

		
			TokenResponse tokenResponse = await client.RequestRefreshTokenAsync(refreshTokenRequest);
		
			return tokenResponse.IsError ? (string.Empty, string.Empty) : (tokenResponse.RefreshToken, tokenResponse.AccessToken);
		}
		catch (Exception ex)
		{
			HubAuthenticationManager.OnHandleException?.Invoke(this, ex);
			return (string.Empty, string.Empty);
		}
	}
	
	protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request,
		CancellationToken cancellationToken)
	{
		LucidAuthenticationInformation? lucidAuthInformation = LucidAuthenticationManager.LucidAuthenticationInformations.FirstOrDefault(a => a.CurrentUserEmail == username);
		if (lucidAuthInformation == null)
		{
			// With no record there is no token to send, so a 401 is built locally without
			// contacting the server.
			return new HttpResponseMessage(HttpStatusCode.Unauthorized);
		}

		SetCustomHeaders(request, lucidAuthInformation, version);
		
		HttpResponseMessage response = await base.SendAsync(request, cancellationToken);
		
		if (response.StatusCode != HttpStatusCode.Unauthorized)
		{
			return response;
		}
	
		// A failed refresh keeps the stored tokens and returns the 401 without a retry.
		var (newRefreshToken, newAccessToken) = await RefreshTokenWithoutAuthenticationContext(lucidAuthInformation.RefreshToken);
		if (string.IsNullOrEmpty(newAccessToken))
		{
			return response;
		}

		// The first response is disposed only once a new token is in hand. The new pair is written
		// back to the shared record so that later requests use it.
		response.Dispose();
		lucidAuthInformation.AccessToken = newAccessToken;
		lucidAuthInformation.RefreshToken = newRefreshToken;
		
		// The same request message is resent with the new Authorization header. If this second
		// attempt also gets a 401, it is returned as is, with no further refresh.
		SetCustomHeaders(request, lucidAuthInformation, version);
		try
		{
			return await base.SendAsync(request, cancellationToken);
		}
		catch (Exception e)
		{
			HubAuthenticationManager.OnHandleException?.Invoke(this, e);
			throw;
		}
	}
	
	private static void SetCustomHeaders(
		HttpRequestMessage request, 
		LucidAuthenticationInformation? lucidAuthInformation, 
		string version
		)
	{
		if (lucidAuthInformation == null)
		{
			return;
		}
		
		request.Headers.Authorization = new AuthenticationHeaderValue("Bearer",
			lucidAuthInformation.AccessToken
		);
		
		// Removing the headers first keeps them single-valued when the same request passes through
		// here twice, as happens on the retry.
		request.Headers.Remove("hub-platform");
		request.Headers.Remove("hub-platform-version");
		// The platform is sent as the numeric PlatformID value, for example 2 for Win32NT.
		request.Headers.Add("hub-platform", ((int)Environment.OSVersion.Platform).ToString());
		request.Headers.Add("hub-platform-version", version);
	}
}
