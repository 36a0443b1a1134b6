/*
 * Tests ActionManager's entry actions on an XML data source kept in the test's config folder.
 * Entries are added with names read from console prompts, and their password and OTP key must not
 * appear in plain text in the saved file. The resolve methods must bring those values back, fill
 * in passwords from linked credential entries, and leave plain values as they are. Sub-entries
 * must lose their parent when unparented, and that change must survive a reload.
 */
using Daldevel.RemoteDesktopManager;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.DataSources;
using Daldevel.RemoteDesktopManager.Managers;
using Xunit;

namespace Daldevel.Tests.Application;

public class EntryActionTests
{
    /// <summary>
    /// The engine returned here gives the tests both its DataSource (file, Load, Save) and its
    /// Connections list.
    /// </summary>
    private static ConnectionEngine OpenXmlDataSource(ConfigFolder config)
    {
        var dataSource = new BaseConnectionDataSource { Name = "Test", DataSourceType = DataSourceType.Xml, FileName = Path.Combine(config.Path, "entries.xml") };
        return DataSourceManager.OpenDataSource(dataSource);
    }

    /// <summary>
    /// The password may be null, and the fixed OTP key lets tests check that the key is absent from
    /// the saved file.
    /// </summary>
    private static Connection Rdp(string name, string password)
    {
        var connection = new Connection { Name = name, ConnectionType = ConnectionType.RemoteDesktop, Url = "host.test", Password = password };
        connection.Credentials.OTPKey = "JBFHX9CSUMMI2IFV";
        return connection;
    }

    [Fact]
    public void AddedEntryIsSavedProtectedAndResolvedBack()
    {
        using var config = new ConfigFolder();
        ConnectionEngine engine = OpenXmlDataSource(config);

        // The first answer becomes the entry's name, since the file then contains "Server A"
        // rather than "draft"; the second answer goes to the next prompt.
        using (new ConsoleSession("Server A", "1"))
        {
            ActionManager.AddConnection(engine, Rdp("draft", "pa55"), refresh: true);
        }

        string file = File.ReadAllText(engine.DataSource.FileName);
        Assert.Contains("Server A", file);
        // The plain password and OTP key must not appear in the XML; both are expected back only
        // after ResolveSensitivesAndPasswords.
        Assert.DoesNotContain("pa55", file);
        Assert.DoesNotContain("JBFHX9CSUMMI2IFV", file);

        Connection saved = Assert.Single(engine.Connections);
        ActionManager.ResolveSensitivesAndPasswords(engine, saved);
        Assert.Equal("pa55", saved.Password);
        Assert.Equal("JBFHX9CSUMMI2IFV", saved.Credentials.OTPKey);
    }

    [Fact]
    public void CanceledNameAddsNothingAndExistingNamesAreRefused()
    {
        using var config = new ConfigFolder();
        ConnectionEngine engine = OpenXmlDataSource(config);
        // With prompt false, the entry is added under its own name, "first", without any question.
        ActionManager.AddConnection(engine, Rdp("first", null), refresh: false, prompt: false);

        // "First" clashes with the existing "first", so the "already used" refusal shows that
        // names are compared regardless of case. The remaining answers must end without adding
        // "second".
        using (var console = new ConsoleSession("First", "1", "", "x", "2"))
        {
            ActionManager.AddConnection(engine, Rdp("second", null), refresh: false);
            Assert.Contains("already used", console.Output);
        }

        // "first" is refused again, and input then ends, so again nothing is added.
        using (new ConsoleSession("first"))
        {
            ActionManager.AddConnection(engine, Rdp("second", null), refresh: false);
        }

        Assert.Equal(new[] { "first" }, engine.Connections.Select(c => c.Name));
    }

    [Fact]
    public void ArraysAndSequencesAreResolvedEachAndUnprotectedValuesStay()
    {
        using var config = new ConfigFolder();
        ConnectionEngine engine = OpenXmlDataSource(config);
        // Positional arguments: refresh false, prompt false.
        ActionManager.AddConnection(engine, Rdp("a", "one"), false, false);
        ActionManager.AddConnection(engine, Rdp("b", "two"), false, false);
        // Reloading replaces the entries with what the file holds, so their passwords are the
        // stored, protected values until they are resolved.
        engine.DataSource.Load();

        ActionManager.ResolveSensitivesAndPasswords(engine, engine.Connections);
        Assert.Equal(new[] { "one", "two" }, engine.Connections.Select(c => c.Password));

        // After a second reload, only the filtered entry "b" is resolved. Entry "a" keeps its
        // stored value, which starts with "pwd:", so resolution touches only the entries it is
        // given.
        engine.DataSource.Load();
        ActionManager.ResolveSensitivesAndPasswords(engine, engine.Connections.Where(c => c.Name == "b"));
        Assert.Equal("two", engine.Connections.Single(c => c.Name == "b").Password);
        Assert.StartsWith("pwd:", engine.Connections.Single(c => c.Name == "a").Password);

        // An entry that was never saved keeps its plain password through both resolve methods, and
        // a plain string passed to ResolveSensitiveOrPassword comes back unchanged.
        Connection plain = Rdp("plain", "visible");
        ActionManager.ResolveSensitives(engine, plain);
        ActionManager.ResolvePasswords(engine, plain);
        Assert.Equal("visible", plain.Password);
        Assert.Equal("visible", ActionManager.ResolveSensitiveOrPassword(engine, "visible"));
        // The cast chooses the sequence overload, which must reject null with
        // ArgumentNullException.
        Assert.Throws<ArgumentNullException>(() => ActionManager.ResolveSensitivesAndPasswords(engine, (IEnumerable<Connection>)null));
    }

    [Fact]
    public void LinkedCredentialsAreResolvedIntoTheEntry()
    {
        using var config = new ConfigFolder();
        ConnectionEngine engine = OpenXmlDataSource(config);
        var credential = new Connection { Name = "admin", ConnectionType = ConnectionType.Credential };
        credential.Credentials.UserName = "root";
        credential.Credentials.Password = "s3cret";
        ActionManager.AddConnection(engine, credential, false, false);
        Connection rdp = Rdp("linked", null);
        // The link is the credential entry's ID as a string.
        rdp.CredentialConnectionID = credential.ID.ToString();

        // Resolving copies the linked credential's password, "s3cret", into the entry.
        ActionManager.ResolvePasswords(engine, rdp);
        engine.DataSource.Save();

        Assert.Equal("s3cret", rdp.Password);
        // The saved file holds the credential entry, but its password must not appear in plain
        // text.
        Assert.DoesNotContain("s3cret", File.ReadAllText(engine.DataSource.FileName));
        // GetHostCredentialInfo with ResolveConnection must give the same linked password.
        Assert.Equal("s3cret", ConnectionTypeManager.GetHostCredentialInfo(engine, rdp, null, CredentialRepositoryDestination.ResolveConnection).Password);
    }

    [Fact]
    public void SubEntriesAreUnparentedAndSaved()
    {
        using var config = new ConfigFolder();
        ConnectionEngine engine = OpenXmlDataSource(config);
        Connection parent = Rdp("parent", null);
        Connection child = Rdp("child", null);
        child.ParentID = parent.ID.ToString();
        // Both entries are written through SaveConnection directly, without
        // ActionManager.AddConnection.
        engine.DataSource.SaveConnection(parent);
        engine.DataSource.SaveConnection(child);

        // Only the child had a ParentID, so only the child is returned.
        Connection[] unparented = ActionManager.UnParentSubConnections(engine, new[] { parent, child });

        Assert.Equal(new[] { child }, unparented);
        // Reloading from the file shows that the cleared parent links were saved, not just changed
        // in memory.
        engine.DataSource.Load();
        Assert.All(engine.Connections, c => Assert.Null(c.ParentID));
    }
}
