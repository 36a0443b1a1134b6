using Daldevel.RemoteDesktopManager;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.Utils;
using Xunit;

namespace Daldevel.Tests.Entries;

public class CredentialTests
{
    /// <summary>
    /// The RFC 6238 test key ("12345678901234567890" in Base32).
    /// </summary>
    private const string OtpKey = "GEZDGNBVGY3TQOJQGEZDGNBVGY3TQOJQ";

    [Fact]
    public void UserNamesAndPasswordsByKind()
    {
        var engine = EntryData.Engine();
        var rdp = EntryData.Entry(ConnectionType.RemoteDesktop, "server.local");
        var group = EntryData.Entry(ConnectionType.Group);
        var provider = EntryData.Entry(ConnectionType.PamProvider);
        var credential = EntryData.Credential("old", "old");
        var contact = EntryData.Entry(ConnectionType.Meta);
        contact.MetaInformation.Password = "pin";

        foreach (var connection in new[] { rdp, group, provider, credential })
        {
            ConnectionTypeManager.SetHostUserName(engine, connection, "user-" + connection.ConnectionType);
            Assert.True(ConnectionTypeManager.SetHostPassword(engine, connection, StringUtils.ToSecureString("pw-" + connection.ConnectionType)));
            Assert.Equal("user-" + connection.ConnectionType, ConnectionTypeManager.GetHostUserName(engine, connection));
            Assert.Equal("pw-" + connection.ConnectionType, ConnectionTypeManager.GetHostPassword(engine, connection));
        }

        Assert.Equal("user-PamProvider", provider.PAMProvider.UserName);
        Assert.StartsWith("pw-Credential", credential.Credentials.Password);
        Assert.Equal("pin", ConnectionTypeManager.GetHostPassword(engine, contact));
        Assert.False(ConnectionTypeManager.SetHostPassword(engine, EntryData.Entry(ConnectionType.TerminalConsole), "x"));
        Assert.False(ConnectionTypeManager.SetHostPassword(engine, EntryData.Entry(ConnectionType.HubSSHKey), "x"));
        Assert.Equal(string.Empty, ConnectionTypeManager.GetHostUserName(engine, EntryData.Entry(ConnectionType.HubSSHKey)));
    }

    [Fact]
    public void AnEntryGetsTheCredentialsOfTheCredentialEntryItPointsAt()
    {
        var credential = EntryData.Credential("admin", "secret", "corp");
        credential.Credentials.OTPKey = OtpKey;
        var rdp = EntryData.Entry(ConnectionType.RemoteDesktop, "server.local");
        rdp.CredentialConnectionID = credential.ID.ToString();
        var engine = EntryData.Engine(credential, rdp);

        var info = ConnectionTypeManager.GetHostCredentialInfo(engine, rdp, null, CredentialRepositoryDestination.None);
        Assert.Equal(("admin", "corp", "secret"), (info.UserName, info.Domain, info.Password));

        var credentialInfo = ConnectionTypeManager.GetHostCredentialInfo(engine, credential, null, CredentialRepositoryDestination.None);
        Assert.Equal(("admin", "secret", 6, "SHA1"), (credentialInfo.UserName, credentialInfo.Password, credentialInfo.OTPCodeSize, credentialInfo.OTPHashAlgorithm));
        Assert.Matches("^[0-9]{6}$", credentialInfo.OTPCode);

        var entered = new OpenConnectionParameter { Credentials = new CredentialInfo { UserName = "typed", Password = "typed-pw" } };
        info = ConnectionTypeManager.GetHostCredentialInfo(engine, rdp, null, CredentialRepositoryDestination.None, true, entered);
        Assert.Equal(("typed", "typed-pw"), (info.UserName, info.Password));

        var empty = ConnectionTypeManager.GetHostCredentialInfo(engine, EntryData.Entry(ConnectionType.HubSSHKey), null, CredentialRepositoryDestination.None);
        Assert.Null(empty.UserName);
        Assert.NotNull(ConnectionTypeManager.GetHostCredentialInfo(engine, null, null, CredentialRepositoryDestination.None));
    }

    [Fact]
    public void GroupsDataEntriesAndProvidersGiveTheirOwnValues()
    {
        var engine = EntryData.Engine();
        var group = EntryData.Entry(ConnectionType.Group);
        (group.UserName, group.Domain, group.Password) = ("g", "gd", "gp");
        var dataEntry = EntryData.Entry(ConnectionType.DataEntry);
        (dataEntry.DataEntry.UserName, dataEntry.DataEntry.Domain, dataEntry.DataEntry.Password) = ("d", "dd", "dp");
        dataEntry.DataEntry.ConnectionTypeInfos = new[] { new DataEntryConnectionTypeInfo { DataEntryConnectionType = DataEntryConnectionType.PasswordOneTime } };
        dataEntry.DataEntry.OTP = new OTPInfo { Key = OtpKey, CodeSize = OTPCodeSize.Eight, HashAlgorithm = OTPHashAlgorithm.SHA256, QRCodeAccountName = "me" };
        var provider = EntryData.Entry(ConnectionType.PamProvider);
        (provider.PAMProvider.UserName, provider.PAMProvider.Password) = ("p", "pp");

        var info = ConnectionTypeManager.GetHostCredentialInfo(engine, group, null, CredentialRepositoryDestination.None);
        Assert.Equal(("g", "gd", "gp"), (info.UserName, info.Domain, info.Password));
        info = ConnectionTypeManager.GetHostCredentialInfo(engine, dataEntry, null, CredentialRepositoryDestination.None);
        Assert.Equal(("d", "dd", "dp", "me", 8, "SHA256", null), (info.UserName, info.Domain, info.Password, info.OTPAccountName, info.OTPCodeSize, info.OTPHashAlgorithm, info.OTPCode));
        info = ConnectionTypeManager.GetHostCredentialInfo(engine, provider, null, CredentialRepositoryDestination.None);
        Assert.Equal(("p", string.Empty, "pp"), (info.UserName, info.Domain, info.Password));
    }

    [Fact]
    public void ACredentialEntryNotResolvingGivesItsPromptedValuesOnly()
    {
        var engine = EntryData.Engine();
        var credential = EntryData.Credential("admin", "secret", "corp");

        Assert.Equal(("admin", "corp", "secret"), (ConnectionTypeManager.GetHostUserName(engine, credential, false), ConnectionTypeManager.GetHostDomain(engine, credential, false),
            ConnectionTypeManager.GetHostPassword(engine, credential, CredentialResolveMode.None)));
        credential.Credentials.PromptForPassword = true;
        Assert.Null(ConnectionTypeManager.GetHostPassword(engine, credential, CredentialResolveMode.None));
        var info = ConnectionTypeManager.GetHostCredentialInfo(engine, credential, null, CredentialRepositoryDestination.None, false);
        Assert.Equal(("admin", "secret"), (info.UserName, info.Password));

        credential.Credentials.CredentialType = CredentialResolverConnectionType.PrivateKey;
        Assert.Null(ConnectionTypeManager.GetHostUserName(engine, credential, false));
        Assert.Null(ConnectionTypeManager.GetHostCredentialInfo(engine, credential, null, CredentialRepositoryDestination.None, false).UserName);
        credential.Credentials.CredentialType = CredentialResolverConnectionType.DataSourceSecurity;
        Assert.Null(ConnectionTypeManager.GetHostUserName(engine, credential));
    }

    [Fact]
    public void OneTimePasswordsAndPrivateKeys()
    {
        var engine = EntryData.Engine();
        var ssh = EntryData.Entry(ConnectionType.SSHShell, "shell.local");
        var rdp = EntryData.Entry(ConnectionType.RemoteDesktop, "server.local");
        var credential = EntryData.Credential("u", "p");
        var key = new DataPrivateKey { PrivateKeyData = "-----BEGIN OPENSSH PRIVATE KEY-----", Passphrase = "phrase" };

        ConnectionTypeManager.SetHostOTP(engine, rdp, new OTPInfo { Key = OtpKey });
        ConnectionTypeManager.SetHostOTP(engine, credential, new OTPInfo { Key = OtpKey, CodeSize = OTPCodeSize.Eight });
        Assert.Equal(OtpKey, ConnectionTypeManager.GetHostOTP(engine, rdp).Key);
        Assert.Equal((OtpKey, OTPCodeSize.Eight), (credential.Credentials.OTPKey, ConnectionTypeManager.GetHostOTP(engine, credential).CodeSize));
        Assert.Matches("^[0-9]{6}$", ConnectionTypeManager.GetHostCredentialInfo(engine, rdp, null, CredentialRepositoryDestination.None).OTPCode);
        ConnectionTypeManager.SetHostOTP(engine, rdp, new OTPInfo { Key = "not base 32!" });
        Assert.Null(OtpHelper.GetOTPInfo(engine, rdp, null, out var error).Code);
        Assert.NotNull(error);
        Assert.Null(ConnectionTypeManager.GetHostOTP(engine, null));

        ConnectionTypeManager.SetPrivateKey(engine, ssh, key);
        ConnectionTypeManager.SetPrivateKey(engine, rdp, key);
        ConnectionTypeManager.SetPrivateKey(engine, credential, key);
        Assert.Same(key, ConnectionTypeManager.GetPrivateKey(engine, ssh));
        Assert.Null(ConnectionTypeManager.GetPrivateKey(engine, rdp));
        Assert.Null(ConnectionTypeManager.GetPrivateKey(engine, credential));
        credential.Credentials.CredentialType = CredentialResolverConnectionType.PrivateKey;
        ConnectionTypeManager.SetPrivateKey(engine, credential, key);
        Assert.Same(key, ConnectionTypeManager.GetPrivateKey(engine, credential));
    }

    [Fact]
    public void PromptForCredentialsFollowsWhereTheCredentialsComeFrom()
    {
        var credential = EntryData.Credential("admin", "secret");
        var group = EntryData.Entry(ConnectionType.Group);
        group.Group = "Servers";
        var rdp = EntryData.Entry(ConnectionType.RemoteDesktop, "server.local");
        rdp.Group = "Servers";
        var engine = EntryData.Engine(credential, group, rdp);

        Assert.False(ConnectionTypeManager.GetHostHasPromptForCredentials(engine, rdp));
        rdp.CredentialConnectionID = Guid.Empty.ToString();
        Assert.True(ConnectionTypeManager.GetHostHasPromptForCredentials(engine, rdp));
        rdp.CredentialDynamicValue = "dynamic";
        Assert.False(ConnectionTypeManager.GetHostHasPromptForCredentials(engine, rdp));
        rdp.CredentialDynamicValue = null;

        rdp.CredentialConnectionID = credential.ID.ToString();
        Assert.False(ConnectionTypeManager.GetHostHasPromptForCredentials(engine, rdp));
        credential.Credentials.PromptForPassword = true;
        Assert.True(ConnectionTypeManager.GetHostHasPromptForCredentials(engine, rdp));
        rdp.CredentialConnectionID = Guid.NewGuid().ToString();
        Assert.False(ConnectionTypeManager.GetHostHasPromptForCredentials(engine, rdp));

        rdp.CredentialConnectionID = "1310CF82-6FAB-4B7A-9EEA-3E2E451CA2CF";
        Assert.False(ConnectionTypeManager.GetHostHasPromptForCredentials(engine, rdp));
        group.PromptCredentials = true;
        Assert.True(ConnectionTypeManager.GetHostHasPromptForCredentials(engine, rdp));

        rdp.CredentialConnectionID = "9F3C3BCF-068A-4927-B996-CA52154CAE3B";
        Assert.True(ConnectionTypeManager.GetHostHasPromptForCredentials(engine, rdp));
        engine.DataSource.MyPersonalCredentials = EntryData.Credential("me", "mine");
        Assert.False(ConnectionTypeManager.GetHostHasPromptForCredentials(engine, rdp));
        Assert.False(ConnectionTypeManager.GetHostHasPromptForCredentials(engine, null));
    }

    [Fact]
    public void APrivateVaultSearchFindsThePersonalEntryByName()
    {
        var rdp = EntryData.Entry(ConnectionType.RemoteDesktop, "server.local");
        rdp.Name = "web01";
        rdp.CredentialConnectionID = "88E4BE76-4C5B-4694-AA9C-D53B7E0FE0DC";
        rdp.CredentialPrivateVaultSearchString = "$NAME$-admin";
        var engine = EntryData.Engine(rdp);

        Assert.True(ConnectionTypeManager.GetHostHasPromptForCredentials(engine, rdp));
        var personal = EntryData.Credential("me", "mine");
        personal.Name = "web01-admin";
        engine.PrivateEngine = EntryData.Engine(personal);

        Assert.False(ConnectionTypeManager.GetHostHasPromptForCredentials(engine, rdp));
        Assert.Equal(personal.ID.ToString(), rdp.PersonalConnectionID);
        var dataEntry = EntryData.Entry(ConnectionType.DataEntry);
        dataEntry.DataEntry.CredentialConnectionID = rdp.CredentialConnectionID;
        Assert.False(ConnectionTypeManager.GetHostHasPromptForCredentials(engine, dataEntry));
    }
}
