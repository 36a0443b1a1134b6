/*
 * Checks HubGatewayUtils in three areas. It encrypts a gateway and its settings with a 32-byte hub
 * key and decrypts them back. It derives public key data from the gateway's private key. It builds
 * client Configurations whose access tokens are signed with that key and whose certificate
 * callback marks a probe on rejected chains. Each test instance gets a fresh random hub key and a
 * fresh 2048-bit RSA gateway key. VerifiedGatewayId checks a token's signature with the gateway
 * key and reads its gateway_id claim.
 */
using System.Net.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json.Nodes;
using Daldevel.Cryptography;
using Daldevel.Gateway.Client.Client;
using Daldevel.Hub.Clients;
using Daldevel.Hub.Core;
using Daldevel.Picky;
using Daldevel.Server.ApiWrapper.Models.Gateway;
using Xunit;

namespace Daldevel.Tests.Hub;

public class HubGatewayUtilsTests
{
    private readonly byte[] hubKey = RandomNumberGenerator.GetBytes(32);
    private readonly RSA gatewayKey = RSA.Create(2048);

    /// <summary>
    /// The private key is the test RSA key as PKCS#8 PEM, so tokens signed from it can be verified
    /// with gatewayKey.
    /// </summary>
    private HubDecryptedGateway NewGateway() => new()
    {
        Gateway = new DaldevelGateway { Host = "https://gateway.example.test:7171" },
        Metadata = new GatewayMetadata { Name = "Branch office", PublicKeyId = "key-1" },
        Settings = new HubDecryptedGatewaySettings { PrivateKey = this.gatewayKey.ExportPkcs8PrivateKeyPem(), PublicKey = "public" }
    };

    [Fact]
    public void EncryptGateway_New_DecryptsBackWithTheHubKey()
    {
        HubDecryptedGateway decrypted = this.NewGateway();

        // isNew gives the gateway a new ID and an audit record, and puts the private key,
        // encrypted under the hub key, into Metadata.
        Daldevel.Hub.Clients.Gateway stored = HubGatewayUtils.EncryptGateway(decrypted, this.hubKey, isNew: true);
        HubDecryptedGateway back = HubGatewayUtils.DecryptGateway(stored, this.hubKey);

        Assert.NotEqual(Guid.Empty, stored.Id);
        Assert.NotNull(stored.Audit);
        // Decryption puts the stored ID on the gateway and fills in its name and key ID from the
        // metadata.
        Assert.Equal((stored.Id, "Branch office", "key-1", "https://gateway.example.test:7171"), (back.Gateway.ID, back.Gateway.Name, back.Gateway.PublicKeyId, back.Gateway.Host));
        Assert.Equal(decrypted.Settings.PrivateKey, Managed.DecryptWithKeyAsUtf8String(stored.Metadata.EncryptedPrivateKey, this.hubKey, null, null));
        // A different random key throws DaldevelCryptoException instead of returning data.
        Assert.Throws<DaldevelCryptoException>(() => HubGatewayUtils.DecryptGateway(stored, RandomNumberGenerator.GetBytes(32)));
    }

    [Fact]
    public void EncryptGateway_Existing_KeepsItsId()
    {
        HubDecryptedGateway decrypted = this.NewGateway();
        decrypted.Id = Guid.NewGuid();
        decrypted.Gateway.ID = decrypted.Id;

        // Without isNew the given ID is kept, no audit is added, and no encrypted private key goes
        // into Metadata.
        Daldevel.Hub.Clients.Gateway stored = HubGatewayUtils.EncryptGateway(decrypted, this.hubKey);

        Assert.Equal(decrypted.Id, stored.Id);
        Assert.Null(stored.Audit);
        Assert.Null(stored.Metadata.EncryptedPrivateKey);
        Assert.Equal(decrypted.Id, HubGatewayUtils.DecryptGateway(stored, this.hubKey).Gateway.ID);
    }

    [Fact]
    public void GatewaySettings_EncryptAndDecryptBack()
    {
        HubDecryptedGatewaySettings settings = this.NewGateway().Settings;

        GatewaySettings stored = HubGatewayUtils.EncryptGatewaySettings(settings, this.hubKey);
        HubDecryptedGatewaySettings back = HubGatewayUtils.DecryptGatewaySettings(stored, this.hubKey);
        // Settings that hold no encrypted private key decrypt to a null PrivateKey.
        HubDecryptedGatewaySettings withoutKey = HubGatewayUtils.DecryptGatewaySettings(new GatewaySettings { PublicKey = "public" }, this.hubKey);

        Assert.NotEqual(settings.PrivateKey, stored.EncryptedPrivateKey);
        Assert.Equal((settings.PrivateKey, "public"), (back.PrivateKey, back.PublicKey));
        Assert.Null(withoutKey.PrivateKey);
    }

    [Fact]
    public void GenerateGatewayPublicKeyData_IsMAndTheBase64OfThePemPublicKey()
    {
        string data = HubGatewayUtils.GenerateGatewayPublicKeyData(PrivateKey.FromPem(this.gatewayKey.ExportPkcs8PrivateKeyPem()));

        Assert.StartsWith("M", data);
        // The data after the leading M decodes from Base64 to the SubjectPublicKeyInfo PEM of the
        // gateway key.
        Assert.Equal(this.gatewayKey.ExportSubjectPublicKeyInfoPem(), Encoding.UTF8.GetString(Convert.FromBase64String(data[1..])));
    }

    [Fact]
    public void CreateConfiguration_SignsTheScopeForTheGatewayOrTheHealthGateway()
    {
        PrivateKey privateKey = PrivateKey.FromPem(this.gatewayKey.ExportPkcs8PrivateKeyPem());
        DaldevelGateway gateway = new() { ID = Guid.NewGuid(), Host = "https://gateway.example.test:7171" };
        Guid healthId = Guid.NewGuid();

        Configuration withoutScope = HubGatewayUtils.CreateConfiguration(gateway, privateKey, null);
        // With no scope there is no access token, and the host becomes BasePath. A health ID that
        // is not a GUID leaves the token naming the gateway itself, while a valid one replaces it.
        Configuration scoped = HubGatewayUtils.CreateConfiguration(gateway, privateKey, GatewayAccessScope.Sessions, gatewayHealthGatewayId: "not a guid");
        Configuration health = HubGatewayUtils.CreateConfiguration(gateway, privateKey, GatewayAccessScope.Health, gatewayHealthGatewayId: healthId.ToString());

        Assert.Equal((gateway.Host, null), (withoutScope.BasePath, withoutScope.AccessToken));
        Assert.Equal(gateway.ID, this.VerifiedGatewayId(scoped.AccessToken));
        Assert.Equal(healthId, this.VerifiedGatewayId(health.AccessToken));
    }

    [Fact]
    public void CertificateCheck_PinnedOrOnlyRevocationUnknownAccepted_RejectedMarksTheProbe()
    {
        using RSA rootKey = RSA.Create(2048);
        // A self-signed CA root and a leaf it issues, both valid from a day ago, make a chain that
        // builds when the root is placed in a custom trust store.
        CertificateRequest rootRequest = new("CN=Test Root", rootKey, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        rootRequest.CertificateExtensions.Add(new X509BasicConstraintsExtension(true, false, 0, true));
        using X509Certificate2 root = rootRequest.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddDays(30));
        CertificateRequest leafRequest = new("CN=gateway.example.test", RSA.Create(2048), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        leafRequest.CertificateExtensions.Add(new X509BasicConstraintsExtension(false, false, 0, false));
        using X509Certificate2 leaf = leafRequest.Create(root, DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddDays(10), [1, 2, 3]);
        DaldevelGateway gateway = new() { ID = Guid.NewGuid(), Host = "https://gateway.example.test:7171" };
        PrivateKey privateKey = PrivateKey.FromPem(this.gatewayKey.ExportPkcs8PrivateKeyPem());

        HubGatewayUtils.GatewayCertificateValidityProbe probe = new();
        // The leaf names no revocation list, so the trusted chain can report at most an unknown
        // revocation status, which the callback accepts.
        RemoteCertificateValidationCallback check = HubGatewayUtils.CreateConfiguration(gateway, privateKey, null, probe).RemoteCertificateValidationCallback;
        using X509Chain trusted = new();
        trusted.ChainPolicy.TrustMode = X509ChainTrustMode.CustomRootTrust;
        trusted.ChainPolicy.CustomTrustStore.Add(root);

        Assert.True(check(this, leaf, trusted, SslPolicyErrors.None));
        Assert.False(probe.CertificateIsRevoked);
        // A name mismatch is rejected even with a good chain.
        Assert.False(check(this, leaf, trusted, SslPolicyErrors.RemoteCertificateNameMismatch));
        // After the chain-error case is rejected, the probe reports the certificate as revoked.
        Assert.False(check(this, leaf, new X509Chain(), SslPolicyErrors.RemoteCertificateChainErrors));
        Assert.True(probe.CertificateIsRevoked);

        // Pinning the leaf's thumbprint on the gateway makes the callback accept it despite chain
        // errors, and the new probe stays unmarked.
        gateway.CertificateThumbprint = leaf.Thumbprint;
        HubGatewayUtils.GatewayCertificateValidityProbe pinnedProbe = new();
        Assert.True(HubGatewayUtils.CreateConfiguration(gateway, privateKey, null, pinnedProbe).RemoteCertificateValidationCallback(this, leaf, new X509Chain(), SslPolicyErrors.RemoteCertificateChainErrors));
        Assert.False(pinnedProbe.CertificateIsRevoked);
    }

    private Guid VerifiedGatewayId(string token)
    {
        // The token has header, payload and signature parts separated by dots. The signature over
        // the first two parts is checked with SHA-256 and PKCS#1 padding.
        string[] parts = token.Split('.');
        Assert.True(this.gatewayKey.VerifyData(Encoding.ASCII.GetBytes(parts[0] + "." + parts[1]), Daldevel.Cryptography.Utils.DecodeFromBase64Url(parts[2]), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1));
        return Guid.Parse((string)JsonNode.Parse(Daldevel.Cryptography.Utils.DecodeFromBase64Url(parts[1]))!["gateway_id"]!);
    }
}
