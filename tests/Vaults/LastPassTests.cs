/*
 * Tests LastPassManager against per-user vault files written to the config folder, with scripted
 * console answers for passwords, second factors and list choices. The open vault is static state:
 * Init replaces whatever vault was open, IsInitialized, AccountList and TryGetItem read from it,
 * and SelectLastPassEntry opens a vault and returns the account picked from it. The constructor's
 * Init with an entry that has no account or password leaves no vault open at the start of each
 * test. Trust tokens are kept in the options and let a trusted device skip the second factor.
 */
using Daldevel.RemoteDesktopManager;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.DataSources;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.Tests.Application;
using PasswordManagerAccess.LastPass;
using Xunit;

namespace Daldevel.Tests.Vaults;

public class LastPassTests : IDisposable
{
    private const string Ana = "ana@example.test";
    private readonly ConfigFolder config = new();
    private readonly ConnectionEngine engine = new(new BaseConnectionDataSource());

    public LastPassTests()
    {
        // The first user has an authenticator second factor with a fixed passcode and two
        // accounts; the second user has no second factor and one account.
        VaultFiles.Write(config, "LastPass", Ana, new
        {
            password = "pw",
            secondFactor = "GoogleAuth",
            passcode = "123456",
            accounts = new[] { new { id = "1", name = "Mail", username = "ana", password = "m" }, new { id = "2", name = "Router", username = "admin", password = "r" } }
        });
        VaultFiles.Write(config, "LastPass", "bob@example.test", new { password = "bobpw", accounts = new[] { new { id = "b1", name = "Bob's", username = "bob" } } });
        LastPassManager.Init(engine, Entry(null, null));
    }

    public void Dispose() => config.Dispose();

    [Fact]
    public void AVaultWithAnAuthenticatorOpensAfterThePasscodeAndListsBothAccounts()
    {
        using var console = new ConsoleSession("123456", "1");
        LastPassManager.Init(engine, Entry(Ana, "pw"));

        Assert.True(LastPassManager.IsInitialized);
        Assert.Equal(new[] { "Mail", "Router" }, LastPassManager.AccountList().Select(a => a.Name));
        Assert.Contains("Enter the GoogleAuthenticator code.", console.Output);
        // Accounts are looked up by their ID, not their name, and an unknown ID returns false.
        Assert.True(LastPassManager.TryGetItem("2", out Account router));
        Assert.Equal("r", router.Password);
        Assert.False(LastPassManager.TryGetItem("3", out _));
    }

    [Fact]
    public void AnEmptyOrAlwaysAskedPasswordIsAskedAndAWrongOneShowsTheErrorAndOpensNothing()
    {
        // With no stored password, the password is asked for first and the passcode after it.
        using (var console = new ConsoleSession("pw", "1", "123456", "1"))
        {
            LastPassManager.Init(engine, Entry(Ana, null));
            Assert.True(LastPassManager.IsInitialized);
            Assert.Contains("Enter the password of ana@example.test.", console.Output);
        }

        CredentialsConnection alwaysAsked = Entry(Ana, "pw");
        alwaysAsked.LastPassAlwaysPromptForPassword = true;
        // Always-prompt asks for the password even though the entry holds the right one, so the
        // wrong typed password makes the sign-in fail.
        using (var console = new ConsoleSession("bad", "1"))
        {
            LastPassManager.Init(engine, alwaysAsked);
            Assert.False(LastPassManager.IsInitialized);
            Assert.Contains("Unable to connect to LastPass. Please make sure your information is valid.", console.Output);
        }

        // In background resolve mode, the always-asked entry opens no vault.
        LastPassManager.Init(engine, alwaysAsked, CredentialResolveMode.Background);
        Assert.False(LastPassManager.IsInitialized);
    }

    [Fact]
    public void ACanceledSecondFactorCancelsTheConnection()
    {
        // An empty passcode followed by choice 2 cancels, and Init throws instead of returning.
        using var console = new ConsoleSession("", "2");
        Assert.Throws<UserCancelConnectionException>(() => LastPassManager.Init(engine, Entry(Ana, "pw")));
    }

    [Fact]
    public void AnOutOfBandApprovalOrADuoPasscodeFromTheChosenDeviceOpensTheVault()
    {
        // This user's sign-in is approved out of band, so an empty passcode is enough once the
        // approval prompt appears.
        VaultFiles.Write(config, "LastPass", "carl", new { password = "c", secondFactor = "LastPassAuth", approved = true });
        using (var console = new ConsoleSession("", "1"))
        {
            LastPassManager.Init(engine, Entry("carl", "c"));
            Assert.True(LastPassManager.IsInitialized);
            Assert.Contains("Approve the sign-in with LastPass Authenticator, or type a passcode.", console.Output);
        }

        var phone = new { id = "d1", name = "Phone", factors = new[] { "Push", "Call", "Passcode" } };
        VaultFiles.Write(config, "LastPass", "dave", new { password = "d", secondFactor = "DuoPrompt", passcode = "777", duoDevices = new[] { phone } });
        using (var console = new ConsoleSession("2", "1", "777", "1"))
        {
            LastPassManager.Init(engine, Entry("dave", "d"));
            Assert.True(LastPassManager.IsInitialized);
            // The device offers three factors, but Call is never listed among the choices.
            Assert.DoesNotContain("Phone: Call", console.Output);
        }
    }

    [Fact]
    public void TryGetItemFailsBeforeAVaultIsOpen()
    {
        Assert.False(LastPassManager.IsInitialized);
        Assert.Null(LastPassManager.AccountList());
        // Without an open vault, the account list is null and item lookup throws rather than
        // returning false.
        Assert.Throws<InvalidOperationException>(() => LastPassManager.TryGetItem("1", out _));
    }

    [Fact]
    public void TheChosenAccountComesBackAndOneGoneFromTheVaultIsReported()
    {
        using (new ConsoleSession("bobpw", "1", "1", "1"))
        {
            // The second user's vault is opened here with the typed password before the account is
            // chosen.
            Account chosen = LastPassManager.SelectLastPassEntry(engine, Entry("bob@example.test", null));
            Assert.Equal("Bob's", chosen.Name);
        }

        using (new ConsoleSession("123456", "1"))
        {
            LastPassManager.Init(engine, Entry(Ana, "pw"));
        }

        // While the list is shown, the vault in use changes to another user's.
        var console = new ConsoleSession();
        // On the first read, before the choice is answered, Init opens the second user's vault, so
        // the account chosen from the first user's list is not in the open vault. The session is
        // created first and this reader is installed after it.
        Console.SetIn(new ReaderWithSideEffect(() => LastPassManager.Init(engine, Entry("bob@example.test", "bobpw")), "1", "1"));
        using (console)
        {
            // The account is gone from the open vault, so the selection returns null and asks
            // whether it has been deleted.
            Assert.Null(LastPassManager.SelectLastPassEntry(engine, Entry(Ana, "pw")));
        }

        Assert.Contains("Has it been deleted?", console.Output);
    }

    [Fact]
    public void ATrustTokenIsMadeOncePerUserKeptInTheOptionsAndSkipsTheSecondFactor()
    {
        string token = LastPassManager.GetLastPassTrustToken(Ana);
        // The token is 45 lowercase hex characters; it stays the same for one user, differs
        // between users, and is unchanged after the options are reloaded.
        Assert.Matches("^[0-9a-f]{45}$", token);
        Assert.Equal(token, LastPassManager.GetLastPassTrustToken(Ana));
        Assert.NotEqual(token, LastPassManager.GetLastPassTrustToken("bob@example.test"));
        OptionManager.LoadOptions();
        Assert.Equal(token, LastPassManager.GetLastPassTrustToken(Ana));

        // With device trust on, the first sign-in still needs the passcode.
        OptionManager.Options.LastPassTwoFactorTrustMode = LastPassTwoFactorAuthenticationTrustMode.TrustDevice;
        using (new ConsoleSession("123456", "1"))
        {
            LastPassManager.Init(engine, Entry(Ana, "pw"));
        }

        // No answers are given, so this Init opens the vault only because the trusted device skips
        // the second factor.
        using (new ConsoleSession())
        {
            LastPassManager.Init(engine, Entry(Ana, "pw"));
        }

        Assert.True(LastPassManager.IsInitialized);
    }

    private static CredentialsConnection Entry(string account, string password)
    {
        return new CredentialsConnection { LastPassAccountName = account, LastPassPassword = password };
    }

    /// <summary>Runs an action when the first answer is read, then gives the answers.</summary>
    private sealed class ReaderWithSideEffect(Action action, params string[] answers) : TextReader
    {
        private readonly Queue<string> lines = new(answers);

        /// <summary>
        /// The action runs once, on the first read, and is then dropped; after the queued answers
        /// run out, null is returned, as at end of input.
        /// </summary>
        public override string ReadLine()
        {
            action?.Invoke();
            action = null;
            return lines.Count > 0 ? lines.Dequeue() : null;
        }
    }
}
