/*
 * Converts gateways and their settings between the hub's encrypted form and decrypted objects,
 * using the hub key, and builds the client configuration for talking to a gateway. The
 * configuration carries an optional scope token signed with the given private key. It also carries
 * a certificate callback that accepts a matching stored thumbprint or a chain that builds,
 * tolerating only unknown or offline revocation results. Encryption and decryption mirror each
 * other: the gateway body travels as encrypted JSON in Data, while Metadata is copied across as
 * is.
 */
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using Daldevel.Cryptography;
using Daldevel.Gateway.Client.Client;
using Daldevel.Gateway.Utils;
using Daldevel.Hub.Clients;
using Daldevel.Picky;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.Server.ApiWrapper.Models.Gateway;
using Newtonsoft.Json;

namespace Daldevel.Hub.Core;

public static class HubGatewayUtils
{
	public static Configuration CreateConfiguration(DaldevelGateway gateway, PrivateKey privateKey, GatewayAccessScope? scope,
		GatewayCertificateValidityProbe? probe = null, string? gatewayHealthGatewayId = null)
	{
		// If the ID override does not parse as a GUID, the token is scoped to the gateway's own ID
		// instead.
		var gatewayHealthIsUuid = Guid.TryParse(gatewayHealthGatewayId, out Guid gatewayHealthUuid);
		var host = gateway.Host;
		// Without a scope, the configuration carries no access token.
		var token = scope != null ? GenerateScopeToken(gateway, privateKey, scope.Value, gatewayHealthIsUuid ? gatewayHealthUuid : null).Token : null;
		RemoteCertificateValidationCallback validate = (sender, certificate, chain, sslPolicyErrors) =>
		{
			return GatewayCertificateValidation(gateway, sender, (X509Certificate2)certificate!, chain!, sslPolicyErrors, probe);
		};
		
		return new Configuration()
		{
			BasePath = host,
			AccessToken = token,
			RemoteCertificateValidationCallback = validate
		};
	}
	
	public static HubDecryptedGateway DecryptGateway(Daldevel.Hub.Clients.Gateway gateway, byte[]? hubKey)
	{
		HubDecryptedGateway hubDecryptedGateway = new(gateway);

		// The decrypted text must be JSON for a DaldevelGateway, and the result is assumed to be
		// non-null.
		string decryptedData = Managed.DecryptWithKeyAsUtf8String(gateway.Data, hubKey, null, null);
		
		hubDecryptedGateway.Gateway = JsonConvert.DeserializeObject<DaldevelGateway>(decryptedData)!;

		return hubDecryptedGateway;
	}
	
	public static HubDecryptedGatewaySettings DecryptGatewaySettings(GatewaySettings settings, byte[]? hubKey)
	{
		HubDecryptedGatewaySettings decryptedSettings = new();

		decryptedSettings.Audit = settings.Audit;
		decryptedSettings.PublicKey = settings.PublicKey;
		
		// An empty or missing encrypted key leaves PrivateKey as constructed instead of failing.
		if (!string.IsNullOrEmpty(settings.EncryptedPrivateKey))
		{
			decryptedSettings.PrivateKey = Managed.DecryptWithKeyAsUtf8String(settings.EncryptedPrivateKey, hubKey, null, null);
		}

		return decryptedSettings;
	}
	
	public static Daldevel.Hub.Clients.Gateway EncryptGateway(HubDecryptedGateway decryptedGateway, byte[]? hubKey, bool isNew = false)
	{
		Daldevel.Hub.Clients.Gateway gateway = new()
		{
			Metadata = decryptedGateway.Metadata
		};

		if (isNew)
		{
			gateway.Id = Guid.NewGuid(); //Assign an ID to the new gateway
			gateway.Audit = new Audit(); //Assign a new audit content (otherwise is NULL)
			// The new ID is copied into the inner gateway so that the encrypted body and the outer
			// record agree.
			decryptedGateway.Gateway.ID = gateway.Id;
			
			// Encrypt private key and set it in gateway.Metadata
			gateway.Metadata.EncryptedPrivateKey = Managed.EncryptWithKeyAsBase64String(decryptedGateway.Settings.PrivateKey, hubKey);
		}
		else
		{
			gateway.Id = decryptedGateway.Id;
		}
		
		// Name and public key ID are copied from the metadata into the body before encryption, so
		// the metadata values replace whatever the body held.
		decryptedGateway.Gateway.Name = gateway.Metadata.Name;
		decryptedGateway.Gateway.PublicKeyId = gateway.Metadata.PublicKeyId;
		
		gateway.Data = Managed.EncryptWithKeyAsBase64String(JsonConvert.SerializeObject(decryptedGateway.Gateway), hubKey);
		
		return gateway;
	}
	
	public static GatewaySettings EncryptGatewaySettings(HubDecryptedGatewaySettings decryptedGatewaySettings, byte[]? hubKey)
	{
		return new GatewaySettings()
		{
			PublicKey = decryptedGatewaySettings.PublicKey,
			EncryptedPrivateKey = Managed.EncryptWithKeyAsBase64String(decryptedGatewaySettings.PrivateKey, hubKey)
		};
	}
	
	public static string GenerateGatewayPublicKeyData(PrivateKey privateKey)
	{
		// The public key is PEM-encoded, turned into bytes and base64-encoded, with a single "M"
		// put in front.
		return "M" + Daldevel.Cryptography.Utils.EncodeToBase64String(privateKey.ToPublicKey().ToPem().ToData());
	}
	
	private static bool GatewayCertificateValidation(DaldevelGateway gateway, object sender, 
		X509Certificate2 certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors, GatewayCertificateValidityProbe? probe)
	{
		// A thumbprint equal to the one stored on the gateway is accepted before any policy errors
		// are checked, including a name mismatch or an untrusted chain.
		if (certificate.Thumbprint == gateway.CertificateThumbprint)
		{
			return true;
		}
		
		// Otherwise the certificate must be issued for the gateway's host name.
		if (sslPolicyErrors.HasFlag(SslPolicyErrors.RemoteCertificateNameMismatch))
		{
			return false;
		}
		
		// Revocation is checked online for every certificate in the chain except the root.
		chain.ChainPolicy.RevocationMode = X509RevocationMode.Online;
		chain.ChainPolicy.RevocationFlag = X509RevocationFlag.ExcludeRoot;

		if (chain.Build(certificate))
		{
			return true;
		}

		foreach (var status in chain.ChainStatus)
		{
			// Each status must equal exactly one of these flag values. For example, a chain
			// reporting only OfflineRevocation passes, while UntrustedRoot fails and marks the
			// probe.
			var acceptable = status.Status switch
			{
				X509ChainStatusFlags.RevocationStatusUnknown => true,
				X509ChainStatusFlags.OfflineRevocation => true,
				X509ChainStatusFlags.RevocationStatusUnknown | X509ChainStatusFlags.OfflineRevocation => true,
				_ => false
			};

			if (!acceptable)
			{
				if (probe != null)
				{
					probe.CertificateIsRevoked = true;
				}
				
				return false;
			}
		}

		// Reached only when every chain status is one of the tolerated revocation results.
		return true;
	}
	
	private static TokenResult GenerateScopeToken(DaldevelGateway gateway, PrivateKey privateKey, GatewayAccessScope scope, Guid? gatewayId)
	{
		// When an explicit gateway ID is given, it replaces the gateway's own ID in the claims.
		ScopeClaims claims = new(gatewayId ?? gateway.ID, scope.ToAccessScope());
		return TokenUtils.Sign(claims, privateKey);
	}
	
	public class GatewayCertificateValidityProbe
	{
		/// <summary>
		/// Written by the validation callback; the caller keeps the instance and reads the flag
		/// from it.
		/// </summary>
		public bool CertificateIsRevoked;
	}
}
