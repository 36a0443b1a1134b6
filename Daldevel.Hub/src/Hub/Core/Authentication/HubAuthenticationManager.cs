/*
 * Signs a user in to a hub. It takes the user's stored login record, builds an HTTP client whose
 * handler adds bearer tokens, checks the server version, runs a pre-login, unwraps the hub key
 * with the user's keys, and then logs in. Each failure before the final login comes back as an
 * unsuccessful response with a message rather than an exception. The exception callback lives in a
 * static property, so the most recent client setup decides where the token-refresh code reports
 * errors.
 */
using Daldevel.Cryptography;
using Daldevel.Hub.Clients;
using Daldevel.Hub.Core.Delegate;
using Daldevel.Hub.Core.Entities;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Properties;
using Daldevel.Utils;

namespace Daldevel.Hub.Core.Authentication;

public static class HubAuthenticationManager
{
	/// <summary>
	/// Read by the request handler when a refresh or a retry fails. Every InitHubClient call
	/// replaces it, with null if no handler is given.
	/// </summary>
	public static EventHandler<Exception>? OnHandleException { get; private set; } 

	public static async Task<HubAuthenticationResponse> ConnectToHub(string host, string username, string version, EventHandler<Exception>? onHandleException = null)
	{
		// Matching uses exact string equality on the email. The record must already be in the
		// shared list, because both the request handler and the key decryption below depend on it.
		LucidAuthenticationInformation? lucidAuthInformation = LucidAuthenticationManager.LucidAuthenticationInformations.FirstOrDefault(a => a.CurrentUserEmail == username);
		if (lucidAuthInformation == null)
		{
			return new HubAuthenticationResponse()
			{
				ErrorMessage = "Could not find lucid authentication",
				isSuccess = false
			};
		}
		
		HubClient hubClient = InitHubClient(host, username, version, onHandleException);
		Version serverVersion;
		try
		{
			// Network errors land in the catch below, and so does a version string that Version
			// cannot parse.
			serverVersion = new Version(await hubClient.GetVersionAsync());
		}
		catch (Exception e)
		{
			return new HubAuthenticationResponse()
			{
				ErrorMessage = "Unknown error: " + e.Message,
				isSuccess = false
			};
		}

		// Only the major component is compared. A server reporting 2019.3.1 is rejected, while
		// 2020.1 passes.
		if (serverVersion.Major < 2020)
		{
			return new HubAuthenticationResponse()
			{
				ErrorMessage = MsgResources.YourDaldevelPasswordHubVersionIsOutdatedPleaseUseMigratorToUpgrade,
				isSuccess = false
			};
		}

		AuthenticationResult? authenticationResult;

		try
		{
			authenticationResult = await hubClient.PreLoginAsync();
		}
		catch (Exception e)
		{
			return new HubAuthenticationResponse()
			{
				ErrorMessage = "Unknown error: " + e.Message,
				isSuccess = false
			};
		}

		// A null result, a missing user, a missing hub key or a disabled user all produce the same
		// message.
		if (authenticationResult?.AuthenticatedUser == null ||
		    authenticationResult.EncryptedHubKey == null ||
		    !authenticationResult.AuthenticatedUser.IsEnabled)
		{
			return new HubAuthenticationResponse()
			{
				ErrorMessage = "Access denied",
				isSuccess = false
			};
		}

		byte[]? hubKey;
		try
		{
			// The hub key is unwrapped in two stages. First the stored user private key, which is
			// base64url-encoded, is decrypted with the key pair's private key. That result then
			// decrypts the hub key, which uses plain base64 instead.
			byte[]? decryptedUserPrivateKey = Managed.DecryptAsymmetric(
				Daldevel.Cryptography.Utils.DecodeFromBase64Url(lucidAuthInformation.EncryptedUserPrivateKey), 
				lucidAuthInformation.KeyPair.PrivateKey,
				null);
			hubKey = Managed.DecryptAsymmetric(Daldevel.Cryptography.Utils.DecodeFromBase64(authenticationResult.EncryptedHubKey), decryptedUserPrivateKey);

		}
		catch (Exception e)
		{
			// A failure in either stage is logged and reported to the user as a missing
			// invitation.
			BusinessManager.LogService.LogDebug(e);
			return new HubAuthenticationResponse()
			{
				ErrorMessage = "Please contact your administrator to request an invitation.",
				isSuccess = false
			};
		}
		
		if (hubKey == null)
		{
			return new HubAuthenticationResponse()
			{
				ErrorMessage = "Unknown error",
				isSuccess = false
			};
		}

		// Only status 200 counts as success. Even on any other status, the client and the hub key
		// are still returned, with isSuccess set to false.
		var loginResult = await hubClient.LoginAsync();
		bool isSuccess = loginResult.StatusCode == 200;

		return new HubAuthenticationResponse()
		{
			HubClient = hubClient,
			HubKey = hubKey,
			isSuccess = isSuccess,
			ErrorMessage = isSuccess ? string.Empty : "Unknown error"
		};
	}
	
	public static HubClient InitHubClient(string host, string username, string version, EventHandler<Exception>? onHandleException = null)
	{
		var apiClient = HttpUtils.CreateHttpClient(new HubClientDelegate(username, version));
		// This 30-minute timeout applies to every request sent through this client, including the
		// resend after a token refresh.
		apiClient.Timeout = TimeSpan.FromMinutes(30);
		var hubClient = new HubClient(host, apiClient);
		OnHandleException = onHandleException;
		return hubClient;
	}
}
