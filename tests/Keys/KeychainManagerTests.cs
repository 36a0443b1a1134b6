using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Serialization;
using Daldevel.Cryptography;
using Daldevel.RemoteDesktopManager;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.Tests.Application;
using Xunit;

namespace Daldevel.Tests.Keys;

public class KeychainManagerTests
{
    public class Settings : ISerializationEvents
    {
        public string Host { get; set; }

        public int Port { get; set; }

        [XmlIgnore]
        public bool Loaded { get; private set; }

        public void AfterDeserialization() => Loaded = true;
    }

    [Fact]
    public void StringIsAddedThenUpdatedAndComesBack()
    {
        using ConfigFolder folder = new ConfigFolder();

        Assert.True(KeychainManager.SaveStringToKeychain("svc", "me", "first"));
        Assert.True(KeychainManager.SaveStringToKeychain("svc", "me", "second"));

        Assert.Equal("second", KeychainManager.LoadStringFromKeychain("svc", "me"));
        Assert.Null(KeychainManager.LoadStringFromKeychain("svc", "other"));
        Assert.True(File.Exists(Path.Combine(folder.Path, "Keychain", "GenericPasswords.json")));
    }

    [Fact]
    public void EmptyStringOnlyReplacesAnExistingItem()
    {
        using ConfigFolder folder = new ConfigFolder();

        Assert.False(KeychainManager.SaveStringToKeychain("svc", "me", string.Empty));
        Assert.True(KeychainManager.SaveStringToKeychain("svc", "me", "value"));
        Assert.True(KeychainManager.SaveStringToKeychain("svc", "me", string.Empty));
        Assert.Equal(string.Empty, KeychainManager.LoadStringFromKeychain("svc", "me"));
    }

    [Fact]
    public void ByteArrayComesBackAndIsDeleted()
    {
        using ConfigFolder folder = new ConfigFolder();

        Assert.True(KeychainManager.SaveByteArrayToKeychain("svc", "me", [1, 2, 3]));
        Assert.True(KeychainManager.SaveByteArrayToKeychain("svc", "me", [4, 5]));
        Assert.Equal(new byte[] { 4, 5 }, KeychainManager.LoadByteArrayFromKeychain("svc", "me"));

        Assert.True(KeychainManager.DeleteObjectFromKeychain("svc", "me"));
        Assert.Null(KeychainManager.LoadByteArrayFromKeychain("svc", "me"));
        Assert.False(KeychainManager.DeleteObjectFromKeychain("svc", "me"));
    }

    [Fact]
    public void ObjectIsEncryptedAndComesBackOnTheSameMachineOnly()
    {
        using ConfigFolder folder = new ConfigFolder();
        Settings saved = new Settings { Host = "server.test", Port = 2222 };

        Assert.True(KeychainManager.SaveObjectToEncryptedKeychainPassword("svc", "me", saved, "pepper"));

        Assert.DoesNotContain("server.test", File.ReadAllText(Path.Combine(folder.Path, "Keychain", "GenericPasswords.json")));
        Settings loaded = KeychainManager.LoadObjectFromEncryptedKeychainPassword<Settings>("svc", "me");
        Assert.Equal("server.test", loaded.Host);
        Assert.Equal(2222, loaded.Port);
        Assert.True(loaded.Loaded);
        Assert.Null(KeychainManager.LoadObjectFromEncryptedKeychainPassword<Settings>("svc", "missing"));
        Assert.Throws<DaldevelCryptoException>(() => KeychainManager.LoadObjectFromEncryptedKeychainPassword<Settings>("svc", "me", "another-machine"));
    }

    [Fact]
    public void ArgumentsAreChecked()
    {
        using ConfigFolder folder = new ConfigFolder();

        Assert.Throws<ArgumentNullException>(() => KeychainManager.SaveStringToKeychain("", "me", "v"));
        Assert.Throws<ArgumentNullException>(() => KeychainManager.SaveStringToKeychain("svc", null, "v"));
        Assert.Throws<ArgumentNullException>(() => KeychainManager.SaveStringToKeychain("svc", "me", null));
        Assert.Throws<ArgumentNullException>(() => KeychainManager.SaveByteArrayToKeychain("svc", "me", null));
        Assert.Throws<ArgumentNullException>(() => KeychainManager.SaveObjectToEncryptedKeychainPassword("svc", "me", null, "salt"));
        Assert.Throws<ArgumentNullException>(() => KeychainManager.LoadStringFromKeychain(null, "me"));
        Assert.Throws<ArgumentNullException>(() => KeychainManager.LoadByteArrayFromKeychain("svc", ""));
    }

    [Fact]
    public void IdentityInTheIdentityFolderIsFoundByItsThumbprintAndCached()
    {
        using ConfigFolder folder = new ConfigFolder();
        string withKey = AddIdentity(folder, "withkey", true);
        string withoutKey = AddIdentity(folder, "nokey", false);

        Assert.True(KeychainManager.IsValidateCertificate(withKey));
        Assert.Equal(withKey, KeychainManager.FindCertificate(withKey).X509Certificate2.Thumbprint);
        Assert.True(KeychainManager.IsCertificateHasPrivateKey(withKey));
        Assert.True(KeychainManager.IsValidateCertificate(withoutKey));
        Assert.False(KeychainManager.IsCertificateHasPrivateKey(withoutKey));

        File.Delete(Path.Combine(folder.Path, "Keychain", "Identities", "withkey.p12"));
        Assert.NotNull(KeychainManager.FindCertificate(withKey));
    }

    [Fact]
    public void MissingIdentityIsNotCached()
    {
        using ConfigFolder folder = new ConfigFolder();
        using RSA key = RSA.Create(2048);
        X509Certificate2 certificate = new CertificateRequest("CN=later", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1).CreateSelfSigned(DateTimeOffset.Now, DateTimeOffset.Now.AddDays(1));

        Assert.False(KeychainManager.IsValidateCertificate(certificate.Thumbprint));
        Assert.False(KeychainManager.IsValidateCertificate(string.Empty));
        Write(folder, "later", certificate.Export(X509ContentType.Pkcs12));
        Assert.True(KeychainManager.IsValidateCertificate(certificate.Thumbprint));
    }

    [Fact]
    public void SelectCertificateCallsBackWithTheChosenIdentityWithAKey()
    {
        using ConfigFolder folder = new ConfigFolder();
        AddIdentity(folder, "nokey", false);
        string withKey = AddIdentity(folder, "withkey", true);
        List<string> chosen = new List<string>();

        using (ConsoleSession session = new ConsoleSession("1"))
            KeychainManager.SelectCertificate(null, "Choose", chosen.Add);
        using (ConsoleSession session = new ConsoleSession("0"))
            KeychainManager.SelectCertificate(null, "Choose", chosen.Add);

        Assert.Equal([withKey], chosen);
    }

    private static string AddIdentity(ConfigFolder folder, string name, bool withPrivateKey)
    {
        using RSA key = RSA.Create(2048);
        using X509Certificate2 certificate = new CertificateRequest($"CN={name}", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1).CreateSelfSigned(DateTimeOffset.Now, DateTimeOffset.Now.AddDays(1));
        byte[] pkcs12 = withPrivateKey ? certificate.Export(X509ContentType.Pkcs12) : X509CertificateLoader.LoadCertificate(certificate.RawData).Export(X509ContentType.Pkcs12);
        Write(folder, name, pkcs12);
        return certificate.Thumbprint;
    }

    private static void Write(ConfigFolder folder, string name, byte[] pkcs12)
    {
        string identities = Path.Combine(folder.Path, "Keychain", "Identities");
        Directory.CreateDirectory(identities);
        File.WriteAllBytes(Path.Combine(identities, name + ".p12"), pkcs12);
    }
}
