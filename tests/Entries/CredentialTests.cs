/*
 * Checks how ConnectionTypeManager reads and writes user names, passwords, domains, one-time codes
 * and private keys across entry kinds, and how GetHostCredentialInfo resolves credentials from a
 * linked credential entry, a group, a parent, typed-in values or a private vault. Most tests build
 * an in-memory engine from the entries given; one opens an Xml data source inside a ConfigFolder
 * to check the saved file. GetHostHasPromptForCredentials is followed through each credential
 * source to show when a prompt is needed.
 */
using Daldevel.RemoteDesktopManager;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.DataSources;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.Utils;
using Xunit;
using static Daldevel.RemoteDesktopManager.Managers.ConnectionTypeManager;
using static Daldevel.RemoteDesktopManager.ConnectionType;
using static Daldevel.Tests.Entries.EntryData;

namespace Daldevel.Tests.Entries;

public class CredentialTests
{
    // The RFC 6238 test key in Base32.
    private const string OtpKey = "GEZDGNBVGY3TQOJQGEZDGNBVGY3TQOJQ";

    /// <summary>
    /// Passes null and CredentialRepositoryDestination.None, so calls differ only in the entry,
    /// whether credentials are resolved, and any typed-in parameters.
    /// </summary>
    private static CredentialInfo Info(ConnectionEngine engine, Connection connection, bool resolving = true, OpenConnectionParameter parameters = null)
    {
        return GetHostCredentialInfo(engine, connection, null, CredentialRepositoryDestination.None, resolving, parameters);
    }

    [Fact]
    public void UserNamesAndPasswordsByKind()
    {
        var engine = Engine();
        var rdp = Entry(RemoteDesktop, "srv.lan");
        var group = Entry(Group);
        var provider = Entry(PamProvider);
        var credential = Credential("old", "old");
        var contact = Entry(Meta);
        contact.MetaInformation.Password = "pin";

        foreach (var connection in new[] { rdp, group, provider, credential })
        {
            // Each value carries its kind's name, so a value landing in another kind's fields
            // would show up; the PAM provider and credential entry fields are checked directly
            // below.
            SetHostUserName(engine, connection, "user-" + connection.ConnectionType);
            Assert.True(SetHostPassword(engine, connection, StringUtils.ToSecureString("pw-" + connection.ConnectionType)));
            Assert.Equal("user-" + connection.ConnectionType, GetHostUserName(engine, connection));
            Assert.Equal("pw-" + connection.ConnectionType, GetHostPassword(engine, connection));
        }

        Assert.Equal("user-PamProvider", provider.PAMProvider.UserName);
        // StartsWith rather than Equal: only the start of the stored credential password is
        // compared.
        Assert.StartsWith("pw-Credential", credential.Credentials.Password);
        // A contact entry's password is read from MetaInformation.
        Assert.Equal("pin", GetHostPassword(engine, contact));
        // A Hub SSH key entry refuses a password, and SetHostPassword returns false.
        Assert.False(SetHostPassword(engine, Entry(HubSSHKey), "x"));
    }

    [Fact]
    public void AnEntryGetsTheCredentialsOfTheCredentialEntryItPointsAt()
    {
        var credential = Credential("admin", "secret", "corp");
        credential.Credentials.OTPKey = OtpKey;
        var rdp = Entry(RemoteDesktop, "srv.lan");
        // The entry names the credential entry by its ID, and both go into the engine so the
        // lookup can find it.
        rdp.CredentialConnectionID = credential.ID.ToString();
        var engine = Engine(credential, rdp);

        var info = Info(engine, rdp);
        // User name, domain and password all come from the linked credential entry.
        Assert.Equal(("admin", "corp", "secret"), (info.UserName, info.Domain, info.Password));

        var credentialInfo = Info(engine, credential);
        // With only the key set here, the code defaults to 6 digits and SHA1, and a 6-digit code
        // is generated.
        Assert.Equal(("admin", "secret", 6, "SHA1"), (credentialInfo.UserName, credentialInfo.Password, credentialInfo.OTPCodeSize, credentialInfo.OTPHashAlgorithm));
        Assert.Matches("^[0-9]{6}$", credentialInfo.OTPCode);

        // Typed-in credentials in the open parameters take the place of the linked ones.
        var entered = new OpenConnectionParameter { Credentials = new CredentialInfo { UserName = "typed", Password = "typed-pw" } };
        info = Info(engine, rdp, true, entered);
        Assert.Equal(("typed", "typed-pw"), (info.UserName, info.Password));

        Assert.Null(Info(engine, Entry(HubSSHKey)).UserName);
    }

    [Fact]
    public void GroupsDataEntriesAndProvidersGiveTheirOwnValues()
    {
        var engine = Engine();
        var group = Entry(Group);
        (group.UserName, group.Domain, group.Password) = ("g", "gd", "gp");
        var dataEntry = Entry(DataEntry);
        (dataEntry.DataEntry.UserName, dataEntry.DataEntry.Domain, dataEntry.DataEntry.Password) = ("d", "dd", "dp");
        // As a one-time password data entry, its info carries the account name, 8 digits and
        // SHA256 from the OTP settings, while the code itself stays null.
        dataEntry.DataEntry.ConnectionTypeInfos = new[] { new DataEntryConnectionTypeInfo { DataEntryConnectionType = DataEntryConnectionType.PasswordOneTime } };
        dataEntry.DataEntry.OTP = new OTPInfo { Key = OtpKey, CodeSize = OTPCodeSize.Eight, HashAlgorithm = OTPHashAlgorithm.SHA256, QRCodeAccountName = "me" };

        var info = Info(engine, group);
        Assert.Equal(("g", "gd", "gp"), (info.UserName, info.Domain, info.Password));
        info = Info(engine, dataEntry);
        Assert.Equal(("d", "dd", "dp", "me", 8, "SHA256", null), (info.UserName, info.Domain, info.Password, info.OTPAccountName, info.OTPCodeSize, info.OTPHashAlgorithm, info.OTPCode));
        // A PAM provider gives an empty domain rather than null.
        Assert.Equal(string.Empty, Info(engine, Entry(PamProvider)).Domain);
    }

    [Fact]
    public void ACredentialEntryNotResolvingGivesItsPromptedValuesOnly()
    {
        var engine = Engine();
        var credential = Credential("admin", "secret", "corp");

        // Without resolving, a credential entry still returns its stored values.
        Assert.Equal(("admin", "corp", "secret"), (GetHostUserName(engine, credential, false), GetHostDomain(engine, credential, false),
            GetHostPassword(engine, credential, CredentialResolveMode.None)));
        credential.Credentials.PromptForPassword = true;
        // Once it prompts for its password, the stored password is no longer returned by
        // GetHostPassword, though the unresolved info below still carries it.
        Assert.Null(GetHostPassword(engine, credential, CredentialResolveMode.None));
        var info = Info(engine, credential, false);
        Assert.Equal(("admin", "secret"), (info.UserName, info.Password));

        credential.Credentials.CredentialType = CredentialResolverConnectionType.PrivateKey;
        // A private key credential gives no user name.
        Assert.Null(GetHostUserName(engine, credential, false));
    }

    [Fact]
    public void OneTimePasswordsAndPrivateKeys()
    {
        var engine = Engine();
        var ssh = Entry(SSHShell, "ssh.lan");
        var rdp = Entry(RemoteDesktop, "srv.lan");
        var credential = Credential("u", "p");
        var key = new DataPrivateKey { PrivateKeyData = "key" };

        SetHostOTP(engine, rdp, new OTPInfo { Key = OtpKey });
        // A valid Base32 key yields a 6-digit code; the invalid key gives a null code and an error
        // through the out parameter, with no exception.
        Assert.Matches("^[0-9]{6}$", Info(engine, rdp).OTPCode);
        SetHostOTP(engine, rdp, new OTPInfo { Key = "not base 32!" });
        Assert.Null(OtpHelper.GetOTPInfo(engine, rdp, null, out var error).Code);
        Assert.NotNull(error);

        SetPrivateKey(engine, ssh, key);
        // Ignored: the credential entry keeps a private key only after its type is PrivateKey,
        // while the SSH shell keeps one at once.
        SetPrivateKey(engine, credential, key);
        Assert.Same(key, GetPrivateKey(engine, ssh));
        Assert.Null(GetPrivateKey(engine, credential));
        credential.Credentials.CredentialType = CredentialResolverConnectionType.PrivateKey;
        SetPrivateKey(engine, credential, key);
        Assert.Same(key, GetPrivateKey(engine, credential));
    }

    [Fact]
    public void PromptForCredentialsFollowsWhereTheCredentialsComeFrom()
    {
        var credential = Credential("admin", "secret");
        var group = Entry(Group);
        group.Group = "Servers";
        var rdp = Entry(RemoteDesktop, "srv.lan");
        rdp.Group = "Servers";
        var engine = Engine(credential, group, rdp);

        // A direct link to a credential entry that does not prompt needs no prompt.
        Assert.False(GetHostHasPromptForCredentials(engine, rdp));
        rdp.CredentialConnectionID = Guid.Empty.ToString();
        // An empty GUID needs a prompt unless a dynamic value is set.
        Assert.True(GetHostHasPromptForCredentials(engine, rdp));
        rdp.CredentialDynamicValue = "dynamic";
        Assert.False(GetHostHasPromptForCredentials(engine, rdp));
        rdp.CredentialDynamicValue = null;

        rdp.CredentialConnectionID = credential.ID.ToString();
        Assert.False(GetHostHasPromptForCredentials(engine, rdp));
        credential.Credentials.PromptForPassword = true;
        Assert.True(GetHostHasPromptForCredentials(engine, rdp));
        // An ID matching no entry in the engine needs no prompt.
        rdp.CredentialConnectionID = Guid.NewGuid().ToString();
        Assert.False(GetHostHasPromptForCredentials(engine, rdp));

        // With this fixed ID the answer follows the group sharing the entry's Group path: no
        // prompt until that group's PromptCredentials is set.
        rdp.CredentialConnectionID = "1310CF82-6FAB-4B7A-9EEA-3E2E451CA2CF";
        Assert.False(GetHostHasPromptForCredentials(engine, rdp));
        group.PromptCredentials = true;
        Assert.True(GetHostHasPromptForCredentials(engine, rdp));

        // With this other fixed ID a prompt is needed until the data source has
        // MyPersonalCredentials.
        rdp.CredentialConnectionID = "9F3C3BCF-068A-4927-B996-CA52154CAE3B";
        Assert.True(GetHostHasPromptForCredentials(engine, rdp));
        engine.DataSource.MyPersonalCredentials = Credential("me", "mine");
        Assert.False(GetHostHasPromptForCredentials(engine, rdp));
    }

    [Fact]
    public void InheritedAndParentCredentialsResolveFromTheGroupAndTheParentLeftAsStored()
    {
        using var config = new ConfigFolder();
        // An Xml data source inside the temporary folder, so Save below writes a real file that
        // can be read back.
        var engine = DataSourceManager.OpenDataSource(new BaseConnectionDataSource { DataSourceType = DataSourceType.Xml, FileName = Path.Combine(config.Path, "entries.xml") });
        var group = Entry(Group);
        (group.Group, group.UserName, group.Domain, group.Password) = ("Servers", "g", "gd", "group-secret");
        var parent = Entry(RemoteDesktop, "parent.lan");
        (parent.UserName, parent.Domain, parent.Password) = ("p", "pd", "parent-secret");
        ActionManager.AddConnection(engine, group, false, false);
        ActionManager.AddConnection(engine, parent, false, false);
        var inherited = Entry(RemoteDesktop, "srv.lan");
        (inherited.Group, inherited.CredentialConnectionID) = ("Servers", "1310CF82-6FAB-4B7A-9EEA-3E2E451CA2CF");
        var child = Entry(RemoteDesktop, "child.lan");
        (child.ParentID, child.CredentialConnectionID) = (parent.IDString, "E2CC9029-CA3A-4308-BA54-16D5029BC8ED");

        var info = Info(engine, inherited);
        Assert.Equal(("g", "gd", "group-secret"), (info.UserName, info.Domain, info.Password));
        info = Info(engine, child);
        Assert.Equal(("p", "pd", "parent-secret"), (info.UserName, info.Domain, info.Password));
        engine.DataSource.Save();
        // The saved file contains no 'secret' text: neither the group's nor the parent's password
        // is written as typed, and resolving wrote nothing back.
        Assert.DoesNotContain("secret", File.ReadAllText(engine.DataSource.FileName));
    }

    [Fact]
    public void APrivateVaultSearchFindsThePersonalEntryByName()
    {
        var rdp = Entry(RemoteDesktop, "srv.lan");
        rdp.Name = "web01";
        // With this ID and a search string, a prompt is needed until the private engine holds an
        // entry whose name matches '$NAME$-admin' with the name filled in, here web01-admin.
        rdp.CredentialConnectionID = "88E4BE76-4C5B-4694-AA9C-D53B7E0FE0DC";
        rdp.CredentialPrivateVaultSearchString = "$NAME$-admin";
        var engine = Engine(rdp);

        Assert.True(GetHostHasPromptForCredentials(engine, rdp));
        var personal = Credential("me", "mine");
        personal.Name = "web01-admin";
        engine.PrivateEngine = Engine(personal);

        Assert.False(GetHostHasPromptForCredentials(engine, rdp));
        // The match is recorded on the entry: PersonalConnectionID becomes the found credential's
        // ID.
        Assert.Equal(personal.ID.ToString(), rdp.PersonalConnectionID);
    }
}
