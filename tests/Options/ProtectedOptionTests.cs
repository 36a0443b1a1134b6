/*
 * Tests how secret options are stored in the option file inside a temporary config folder, through
 * the static OptionManager.Options. The offline password and the two-factor secrets never appear
 * as plain text in the saved file, yet each reads back after a reload. With application-password
 * encryption on, secrets gain an outer layer tied to UnsafeAdvancedEncryptionManager.Masterkey, a
 * static that each test sets or clears. Without the right key, a value stays as read and survives
 * saves unchanged. Refresh tokens are kept one per user name, compared without regard to case, and
 * are lost on save unless KeepDaldevelAccountLoggedIn is on.
 */
using System.Text;
using Daldevel.Cryptography;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.Tests.Application;
using Daldevel.Utils;
using Xunit;

namespace Daldevel.Tests.Options;

public class ProtectedOptionTests
{
    /// <summary>
    /// The bytes serve as the master key, and the same text is the password that opens the outer
    /// layer below.
    /// </summary>
    private static readonly byte[] MasterKey = Encoding.UTF8.GetBytes("master-key-one");

    /// <summary>
    /// Reads the saved main option file as raw text, so the asserts can check that no secret is
    /// written in the clear.
    /// </summary>
    private static string Saved() => File.ReadAllText(FileManager.OptionFileName);

    [Fact]
    public void OfflinePasswordIsStoredObfuscatedAndReadBack()
    {
        using var folder = new ConfigFolder();
        OptionManager.LoadOptions();
        // A new configuration starts with an empty offline password.
        Assert.Equal(string.Empty, StringUtils.FromSecureString(OptionManager.Options.OfflinePassword));
        OptionManager.Options.OfflinePassword = StringUtils.ToSecureString("offline-secret");
        OptionManager.SaveOptions();
        Assert.DoesNotContain("offline-secret", Saved());

        OptionManager.LoadOptions();
        Assert.Equal("offline-secret", StringUtils.FromSecureString(OptionManager.Options.OfflinePassword));
        // Setting an empty offline password makes OfflineSafePassword an empty string too.
        OptionManager.Options.OfflinePassword = StringUtils.ToSecureString(string.Empty);
        Assert.Equal(string.Empty, OptionManager.Options.OfflineSafePassword);
    }

    [Fact]
    public void TwoFactorSecretsAreStoredEncrypted()
    {
        using var folder = new ConfigFolder();
        OptionManager.LoadOptions();
        OptionManager.Options.TwoFactorDuo = "duo-secret";
        OptionManager.Options.TwoFactorGoogleAuthenticator = "totp-secret";
        OptionManager.Options.TwoFactorYubiKey = "yubi-secret";
        OptionManager.SaveOptions();
        // One check for the shared suffix covers all three secrets at once.
        Assert.DoesNotContain("-secret", Saved());

        OptionManager.LoadOptions();
        Assert.Equal("duo-secret", OptionManager.Options.TwoFactorDuo);
        Assert.Equal("totp-secret", OptionManager.Options.TwoFactorGoogleAuthenticator);
        Assert.Equal("yubi-secret", OptionManager.Options.TwoFactorYubiKey);
    }

    [Fact]
    public void WithApplicationPasswordTheSecretComesBackOnlyWithTheRightMasterKey()
    {
        using var folder = new ConfigFolder();
        OptionManager.LoadOptions();
        var options = OptionManager.Options;
        // The flag, the application password and the master key are all set before the secret is
        // assigned, so the save gives it the outer layer.
        options.ApplicationPasswordEncrypt = true;
        options.ApplicationPassword = StringUtils.ToSecureString("app-password");
        UnsafeAdvancedEncryptionManager.Masterkey = MasterKey;
        options.TwoFactorDuo = "duo-secret";
        OptionManager.SaveOptions();
        string stored = options.EncryptedTwoFactorDuo;
        // The outer layer opens with the master key, and what it holds is still encrypted.
        string inner = Managed.DecryptWithPasswordAsUtf8String(stored, Encoding.UTF8.GetString(MasterKey), 10000);
        // Any other password fails on the outer layer with DaldevelCryptoException.
        Assert.Throws<DaldevelCryptoException>(() => Managed.DecryptWithPasswordAsUtf8String(stored, "wrong", 10000));
        Assert.DoesNotContain("duo-secret", inner);

        // A restart: the password isn't entered yet, so the value is kept as read.
        UnsafeAdvancedEncryptionManager.Masterkey = null;
        options.ApplicationPassword = null;
        OptionManager.LoadOptions();
        options = OptionManager.Options;
        // Without the key nothing is decrypted: the secret reads null, EncryptedTwoFactorDuoPlain
        // keeps the text as read, and the save writes that text back.
        Assert.Null(options.TwoFactorDuo);
        OptionManager.SaveOptions();
        Assert.Contains(options.EncryptedTwoFactorDuoPlain, Saved());

        // A wrong master key decrypts nothing, and the value survives a save unchanged.
        options.ApplicationPassword = StringUtils.ToSecureString("app-password");
        UnsafeAdvancedEncryptionManager.Masterkey = Encoding.UTF8.GetBytes("master-key-two");
        // Reassigning the stored text decrypts again with the current key, and the wrong key gives
        // null.
        options.EncryptedTwoFactorDuo = options.EncryptedTwoFactorDuoPlain;
        Assert.Null(options.TwoFactorDuo);
        string kept = options.EncryptedTwoFactorDuoPlain;
        OptionManager.SaveOptions();
        OptionManager.LoadOptions();
        // The save made under the wrong key must not replace the stored text.
        Assert.Equal(kept, OptionManager.Options.EncryptedTwoFactorDuoPlain);

        options = OptionManager.Options;
        options.ApplicationPassword = StringUtils.ToSecureString("app-password");
        UnsafeAdvancedEncryptionManager.Masterkey = MasterKey;
        // With the right key and password, the same reassignment yields the secret again.
        options.EncryptedTwoFactorDuo = options.EncryptedTwoFactorDuoPlain;
        Assert.Equal("duo-secret", options.TwoFactorDuo);
    }

    [Fact]
    public void ChangeMasterKeySavesTheSecretsUnderAMasterKeyThatTheApplicationPasswordOpens()
    {
        using var folder = new ConfigFolder();
        OptionManager.LoadOptions();
        // KeepDaldevelAccountLoggedIn is on, so the refresh token is kept through the save at all,
        // as the plain-mode test shows.
        OptionManager.Options.KeepDaldevelAccountLoggedIn = true;
        OptionManager.Options.TwoFactorDuo = "duo-secret";
        OptionManager.Options.AddLucidRefreshToken("bob", "refresh-token");
        // The queued lines answer the prompts ChangeMasterKey shows; the application password is
        // typed twice.
        using (new ConsoleSession("app-password", "", "app-password", ""))
        {
            Assert.True(ActionManager.ChangeMasterKey(null));
        }

        // A restart: the master key comes only from the application password.
        UnsafeAdvancedEncryptionManager.Masterkey = null;
        OptionManager.LoadOptions();
        // The first load, made without a key, only serves to read EncryptionInfo, which the
        // application password opens into the master key text; the second load then decrypts the
        // secrets with that key.
        UnsafeAdvancedEncryptionManager.Masterkey = Encoding.UTF8.GetBytes(Managed.DecryptWithPasswordAsUtf8String(OptionManager.Options.EncryptionInfo, "app-password", 10000));
        OptionManager.LoadOptions();
        Assert.Equal("duo-secret", OptionManager.Options.TwoFactorDuo);
        Assert.Equal("refresh-token", OptionManager.Options.GetLucidRefreshToken("bob"));
    }

    [Fact]
    public void LucidRefreshTokensAreKeptPerUserInPlainMode()
    {
        using var folder = new ConfigFolder();
        OptionManager.LoadOptions();
        var options = OptionManager.Options;
        // A name that differs only in case replaces the earlier token, so the first two adds leave
        // a single entry.
        options.AddLucidRefreshToken("Bob", "old");
        options.AddLucidRefreshToken("bob", "new");
        options.AddLucidRefreshToken("alice", "a");
        // An empty token is not stored: the array holds two entries, and looking up that user
        // gives an empty string.
        options.AddLucidRefreshToken("carol", string.Empty);
        Assert.Equal(2, options.LucidRefreshTokenArray.Length);
        Assert.Equal("new", options.GetLucidRefreshToken("BOB"));
        Assert.Equal(string.Empty, options.GetLucidRefreshToken("carol"));
        Assert.Equal(new[] { "a", "new" }, options.GetAllLucidRefreshTokens());

        OptionManager.SaveOptions();
        OptionManager.LoadOptions();
        // Without KeepDaldevelAccountLoggedIn, the tokens do not survive a save and load.
        Assert.Empty(OptionManager.Options.GetAllLucidRefreshTokens());

        OptionManager.Options.KeepDaldevelAccountLoggedIn = true;
        OptionManager.Options.AddLucidRefreshToken("bob", "kept");
        OptionManager.SaveOptions();
        OptionManager.LoadOptions();
        Assert.Equal("kept", OptionManager.Options.GetLucidRefreshToken("bob"));
    }

    [Fact]
    public void MalformedLucidRefreshTokensAreDroppedOnRead()
    {
        using var folder = new ConfigFolder();
        var options = OptionManager.Options;
        // The first entry isn't valid Base64 and the second decodes to text without the "||"
        // separator; reading drops both, from the array as well.
        options.LucidRefreshTokenArray = new[] { "not base64!", Convert.ToBase64String(Encoding.UTF8.GetBytes("no separator")) };
        Assert.Empty(options.GetAllLucidRefreshTokens());
        Assert.Empty(options.LucidRefreshTokenArray);
    }

    [Fact]
    public void LucidRefreshTokensAreEncryptedWithTheMasterKey()
    {
        using var folder = new ConfigFolder();
        var options = OptionManager.Options;
        // With encryption on and a master key set, each entry is the "name||token" text encrypted
        // with that key. The last add under the same name in any case replaces the entry and keeps
        // its own spelling.
        options.ApplicationPasswordEncrypt = true;
        options.EncryptionInfo = "info";
        UnsafeAdvancedEncryptionManager.Masterkey = MasterKey;
        options.AddLucidRefreshToken("bob", "old");
        options.AddLucidRefreshToken("Bob", "new");
        Assert.Single(options.LucidRefreshTokenArray);
        Assert.Equal("Bob||new", Managed.DecryptWithKeyAsUtf8String(options.LucidRefreshTokenArray[0], MasterKey));
        Assert.Equal("new", options.GetLucidRefreshToken("bob"));

        // Without the master key, or with another, nothing is read and nothing is dropped.
        UnsafeAdvancedEncryptionManager.Masterkey = null;
        Assert.Empty(options.GetAllLucidRefreshTokens());
        UnsafeAdvancedEncryptionManager.Masterkey = Encoding.UTF8.GetBytes("master-key-two");
        Assert.Equal(string.Empty, options.GetLucidRefreshToken("bob"));
        // Unlike malformed entries in plain mode, the entry survives reads made with a missing or
        // wrong key.
        Assert.Single(options.LucidRefreshTokenArray);
        UnsafeAdvancedEncryptionManager.Masterkey = MasterKey;
        Assert.Equal(new[] { "new" }, options.GetAllLucidRefreshTokens());
    }

    [Fact]
    public void UnreadableDataSourcesSurviveASaveUntilExcluded()
    {
        using var folder = new ConfigFolder();
        OptionManager.LoadOptions();
        // An entry that can't be read gives no data source yet is kept through a save and load;
        // only ExcludeDataSources removes it from the file.
        OptionManager.Options.EncryptedDataSources = new[] { "unreadable" };
        Assert.Empty(OptionManager.Options.DataSources);
        OptionManager.SaveOptions();
        OptionManager.LoadOptions();
        Assert.Equal(new[] { "unreadable" }, OptionManager.Options.EncryptedDataSources);

        OptionManager.Options.ExcludeDataSources();
        OptionManager.SaveOptions();
        Assert.DoesNotContain("unreadable", Saved());
    }
}
