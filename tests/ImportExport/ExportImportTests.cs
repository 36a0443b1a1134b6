/*
 * Exercises exporting entries to an .rdm file and importing them back, both through the console
 * prompts and through ImportExportManager directly, plus the import of .rdp and .vnc files. Each
 * fact opens an XML data source inside a throwaway ConfigFolder, so entries, favorites,
 * attachments and handbook pages all live in files of that folder. The Export helper writes
 * out.rdm beside the data source file and reads back its ConnectionExportContent, which lets a
 * fact check exactly what each export setting puts in the file. ConsoleSession supplies the
 * answers that the prompts consume, in order.
 */
using System.Diagnostics;
using Daldevel.RemoteDesktopManager;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.DataSources;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.Tests.Application;
using Xunit;

namespace Daldevel.Tests.ImportExport;

public class ExportImportTests
{
    /// <summary>
    /// Saves the given entries into a new XML data source file before opening it, so the engine
    /// starts with them in the given order.
    /// </summary>
    private static ConnectionEngine Open(ConfigFolder folder, params Connection[] connections)
    {
        var dataSource = new BaseConnectionDataSource { DataSourceType = DataSourceType.Xml, FileName = Path.Combine(folder.Path, "entries.xml") };
        connections.ToList().ForEach(dataSource.SaveConnection);
        return DataSourceManager.OpenDataSource(dataSource);
    }

    /// <summary>
    /// Builds a Remote Desktop entry whose URL is its name plus .lan. The parent is linked by its
    /// ID string, and a null parent leaves ParentID null.
    /// </summary>
    private static Connection Entry(string name, string password = null, Connection parent = null, string group = null) =>
        new Connection { Name = name, ConnectionType = ConnectionType.RemoteDesktop, Url = name + ".lan", Password = password, ParentID = parent?.IDString, Group = group };

    /// <summary>
    /// Writes the lines to a file in the folder and returns the full path; passing no lines gives
    /// an empty file.
    /// </summary>
    private static string File(ConfigFolder folder, string name, params string[] lines)
    {
        var path = Path.Combine(folder.Path, name);
        System.IO.File.WriteAllLines(path, lines);
        return path;
    }

    /// <summary>
    /// Every call writes to the same out.rdm beside the data source file, overwriting the previous
    /// export, and asserts that the export reported success before reading the file back.
    /// </summary>
    private static Connection[] Export(ConnectionEngine engine, ConnectionExportSettings settings, params Connection[] connections)
    {
        var path = Path.Combine(Path.GetDirectoryName(engine.DataSource.FileName), "out.rdm");
        Assert.True(ImportExportManager.ExportToRDMFile(engine, connections, settings, path));
        return SerializationManager.LoadObjectFromFile<ConnectionExportContent>(path).Connections;
    }

    [Fact]
    public void EntriesExportedWithoutCredentialsImportBackTheSame()
    {
        using var folder = new ConfigFolder();
        var server = Entry("server", "secret");
        var child = Entry("child", null, server);
        var other = Entry("other", "other-secret", null, "Folder");
        var engine = Open(folder, server, child, other);
        var path = Path.Combine(folder.Path, "export.rdm");

        // With these answers, no password reaches the exported file, as the checks on the XML
        // below show.
        using (new ConsoleSession("2", "2", "2", path))
        {
            ActionManager.ExportDataEntry(engine, ConnectionExportType.Rdm, new[] { server, child, other });
        }

        var xml = System.IO.File.ReadAllText(path);
        Assert.DoesNotContain("secret", xml);
        Assert.Contains("server.lan", xml);
        Connection[] imported;
        using (new ConsoleSession(path))
        {
            imported = UIManager.ImportRdm(engine);
        }

        // IDs, parents and groups survive the round trip, so the imported child still points at
        // the server.
        Assert.Equal(new[] { server, child, other }.Select(c => (c.ID, c.Name, c.Url, c.ParentID, c.Group)), imported.Select(c => (c.ID, c.Name, c.Url, c.ParentID, c.Group)));
        Assert.All(imported, c => Assert.Null(c.Password));
        // Exporting without credentials strips passwords only from the file; the entry held by the
        // engine keeps its own password.
        Assert.Equal("secret", engine.Connections[0].Password);
    }

    [Fact]
    public void AnExportWithCredentialsLeavesTheDataSourceProtectedAndEachPasswordImportsElsewhere()
    {
        using var folder = new ConfigFolder();
        var engine = Open(folder);
        var credential = new Connection { Name = "cred", ConnectionType = ConnectionType.Credential };
        credential.Credentials.Password = "cred-secret";
        var server = Entry("server");
        server.CredentialConnectionID = credential.IDString;
        foreach (var connection in new[] { server, Entry("child", "child-secret", server), credential })
        {
            ActionManager.AddConnection(engine, connection, false, false);
        }

        var path = Path.Combine(folder.Path, "export.rdm");
        // These answers include credentials, so the export file holds passwords, yet the data
        // source file written afterwards must still hold none.
        using (new ConsoleSession("1", "1", "2", path))
        {
            ActionManager.ExportDataEntry(engine, ConnectionExportType.Rdm, engine.Connections.Where(c => c.Name == "server").ToArray());
        }

        // Adding one more entry makes the data source file be written again, which is what the
        // next assertion inspects.
        ActionManager.AddConnection(engine, Entry("more"), false, false);
        Assert.DoesNotContain("secret", System.IO.File.ReadAllText(engine.DataSource.FileName));
        // A second folder and a null engine import the file away from the first data source.
        // Exporting only the server brings in its child and credential, and the server reads back
        // cred-secret from its linked credential.
        using (new ConfigFolder())
        using (new ConsoleSession(path))
        {
            var imported = UIManager.ImportRdm(null);
            Assert.Equal(new[] { ("server", "cred-secret"), ("child", "child-secret"), ("cred", "cred-secret") }, imported.Select(c => (c.Name, c.Password ?? c.Credentials.Password)));
        }
    }

    [Fact]
    public void AnRdpFileImportsWithItsScreenSizeOrIsLinked()
    {
        using var folder = new ConfigFolder();
        // The port follows the host in the full address, so office.lan:3390 splits into the URL
        // office.lan and port 3390, and the entry is named after the file without its extension.
        var rdp = File(folder, "office.rdp", "full address:s:office.lan:3390", "username:s:alice", "desktopwidth:i:1920", "desktopheight:i:1080");
        var vnc = File(folder, "desk.vnc", "[connection]");

        Connection imported;
        using (new ConsoleSession(rdp, "1"))
        {
            imported = Assert.Single(UIManager.ImportRdm(null));
        }

        Assert.Equal((ConnectionType.RemoteDesktop, "office", "office.lan", 3390, "alice", ScreenSize.S1920x1080), (imported.ConnectionType, imported.Name, imported.Url, imported.HostPort, imported.UserName, imported.ScreenSize));

        // No links the RDP files, VNC files are always linked, other files are left out, and cancel gives nothing.
        using (new ConsoleSession("2"))
        {
            // The text file is not an importable type and is dropped, so only the two remaining
            // paths come back, each as a file-backed Document entry.
            var linked = ImportExportManager.ImportFiles(new[] { rdp, vnc, File(folder, "notes.txt") });
            Assert.Equal(new[] { rdp, vnc }, linked.Select(c => c.Document.FileName));
            Assert.All(linked, c => Assert.Equal((ConnectionType.Document, DocumentDataMode.File), (c.ConnectionType, c.Document.DocumentDataMode)));
        }

        using (new ConsoleSession("3"))
        {
            // Cancelling returns null rather than an empty array.
            Assert.Null(ImportExportManager.ImportFiles(new[] { rdp }));
        }
    }

    /// <summary>
    /// 1152x864 has no preset of its own and must map to S1280x1024, while the portrait size
    /// 1080x1920 falls back to UseDefault.
    /// </summary>
    [Theory]
    [InlineData(1152, 864, ScreenSize.S1280x1024)]
    [InlineData(1080, 1920, ScreenSize.UseDefault)]
    public void OtherDesktopSizesMapToAPresetOrTheDefault(int width, int height, ScreenSize expected)
    {
        using var folder = new ConfigFolder();
        var rdp = File(folder, "a.rdp", "full address:s:a.lan", $"desktopwidth:i:{width}", $"desktopheight:i:{height}");
        using (new ConsoleSession("1"))
        {
            Assert.Equal(expected, ImportExportManager.ImportFiles(new[] { rdp })[0].ScreenSize);
        }
    }

    [Fact]
    public void RelatedEntriesAreAddedOnceWithTheirCredentialsClearedUnlessIncluded()
    {
        using var folder = new ConfigFolder();
        var credential = new Connection { Name = "cred", ConnectionType = ConnectionType.Credential };
        credential.Credentials.Password = "cred-secret";
        var server = Entry("server", "secret");
        server.CredentialConnectionID = credential.IDString;
        var child = Entry("child", "child-secret", server);
        var engine = Open(folder, credential, server, child);

        // Without IncludeRelated, only the entry that was asked for is exported.
        Assert.Single(Export(engine, new ConnectionExportSettings(), server));
        // The server is passed twice but appears once, followed by its child and then its
        // credential entry.
        var related = Export(engine, new ConnectionExportSettings { IncludeRelated = true }, server, server);
        Assert.Equal(new[] { "server", "child", "cred" }, related.Select(c => c.Name));
        // Without IncludeCredentials, every password is cleared, whether it sits on the entry or
        // in its credentials.
        Assert.All(related, c => Assert.Null(c.Password ?? c.Credentials.Password));

        var withCredentials = Export(engine, new ConnectionExportSettings { IncludeRelated = true, IncludeCredentials = true }, server);
        Assert.Equal(new[] { "secret", "child-secret", "cred-secret" }, withCredentials.Select(c => c.Password ?? c.Credentials.Password));
        // An empty list writes nothing and the export returns false.
        Assert.False(ImportExportManager.ExportToRDMFile(engine, new Connection[0], new ConnectionExportSettings(), Path.Combine(folder.Path, "none.rdm")));

        // The source's passwords are resolved only when the settings ask too.
        Assert.Equal("secret", Export(engine, new ConnectionExportSettings { IncludeCredentials = true }, server, null)[0].Password);
        // Resolving replaces the server's own secret with cred-secret from its linked credential.
        // The null passed with the server in the export above does not stop that export.
        Assert.Equal("cred-secret", Export(engine, new ConnectionExportSettings { IncludeCredentials = true, ResolveSensitivesAndPasswords = true }, server)[0].Password);
    }

    [Fact]
    public void ShortcutsPermissionsGroupsAndFavoritesAreHandledAsTheSettingsSay()
    {
        using var folder = new ConfigFolder();
        // The ExcludeShortcuts case below shows that the part after the semicolon is a shortcut
        // folder: exporting with it turns Main;Shortcut into Main.
        var server = Entry("server", null, null, "Main;Shortcut");
        server.Security.RoleOverride = SecurityRoleOverride.Custom;
        server.Security.Permissions = new[] { new ConnectionPermission { Right = SecurityRoleRight.Execute, Roles = new[] { "ops" } } };
        var group = new Connection { Name = "Main", ConnectionType = ConnectionType.Group, Group = "Main" };
        var engine = Open(folder, server, group);
        // The favorites file lists the server under Daily, and RememberFavorites carries that into
        // IsFavorite and FavoritePath on export.
        SerializationManager.SaveObjectToFile(new[] { new FavoriteFolder { Name = "Daily", IDs = { server.IDString } } }, FileManager.FavoriteFileName);

        var kept = Export(engine, new ConnectionExportSettings(), server)[0];
        // Default settings keep the group string and the custom permissions untouched and do not
        // mark the entry as a favorite.
        Assert.Equal(("Main;Shortcut", SecurityRoleOverride.Custom, false), (kept.Group, kept.Security.RoleOverride, kept.IsFavorite));

        var changed = Export(engine, new ConnectionExportSettings { ExcludeShortcuts = true, RemovePermissions = true, RememberFavorites = true }, server)[0];
        Assert.Equal(("Main", SecurityRoleOverride.none, 0, true, "Daily"), (changed.Group, changed.Security.RoleOverride, changed.Security.Permissions.Length, changed.IsFavorite, changed.FavoritePath));

        // RemoveAllGroups empties each group, and the group entry itself is left out, so only the
        // server remains in the file.
        var flat = Export(engine, new ConnectionExportSettings { RemoveAllGroups = true }, server, group);
        Assert.Equal(string.Empty, Assert.Single(flat).Group);
    }

    [Fact]
    public void AttachmentsDocumentationAndTheLogAreIncludedWhenAsked()
    {
        using var folder = new ConfigFolder();
        var server = Entry("server");
        var engine = Open(folder, server);
        // The handbook page and attachments are written straight into the data source's own files,
        // so the export must pick them up from disk.
        var page = new ConnectionHandbookPage { ConnectionID = server.ID, Title = "Runbook" };
        SerializationManager.SaveObjectToFile(new[] { page }, engine.DataSource.Handbook.FileName);
        SerializationManager.SaveObjectToFile(new[]
        {
            new AttachmentItem { ConnectionID = server.ID, FileName = "a.txt", AttachmentData = new byte[] { 1 }, Document = { AllowExport = false } },
            new AttachmentItem { ConnectionID = server.ID, FileName = "page.png", AttachmentData = new byte[] { 2 }, PrivateType = PrivateAttachmentType.HandbookPage },
        }, engine.DataSource.Attachment.FileName);
        var path = Path.Combine(folder.Path, "out.rdm");
        // Trace output is captured to check what LogExport writes, and the finally block removes
        // the listener so it cannot leak into other tests.
        var log = new StringWriter();
        var listener = new TextWriterTraceListener(log);
        Trace.Listeners.Add(listener);
        try
        {
            ImportExportManager.ExportToRDMFile(engine, new[] { server }, new ConnectionExportSettings(), path);
            var bare = SerializationManager.LoadObjectFromFile<ConnectionExportContent>(path);
            Assert.Empty(bare.Attachments);
            Assert.Empty(bare.HandbookPages);
            // Without LogExport, nothing about this export reaches the trace.
            Assert.DoesNotContain("exported", log.ToString());

            ImportExportManager.ExportToRDMFile(engine, new[] { server }, new ConnectionExportSettings { IncludeAttachments = true, IncludeDocumentation = true, LogExport = true }, path);
            var full = SerializationManager.LoadObjectFromFile<ConnectionExportContent>(path);
            // The owner of a local data source exports attachments not flagged for export too.
            Assert.Equal(new[] { ("a.txt", (byte)1), ("page.png", (byte)2) }, full.Attachments.Select(a => (a.FileName, a.AttachmentData[0])));
            Assert.Equal("Runbook", Assert.Single(full.HandbookPages).Title);
            // Flushing moves any buffered trace text into the writer before it is read.
            listener.Flush();
            Assert.Contains($"\"server\" ({server.ID}) of data source {engine.DataSource.ID} exported", log.ToString());

            // A hub gathers the attachments for the whole list; it keeps no documentation here.
            engine.DataSource.DataSourceType = DataSourceType.Hub;
            ImportExportManager.ExportToRDMFile(engine, new[] { server }, new ConnectionExportSettings { IncludeAttachments = true, IncludeDocumentation = true }, path);
            var hub = SerializationManager.LoadObjectFromFile<ConnectionExportContent>(path);
            // Only a.txt comes back; the attachment tied to a handbook page is not returned
            // either.
            Assert.Equal(("a.txt", 0), (Assert.Single(hub.Attachments).FileName, hub.HandbookPages.Length));
        }
        finally
        {
            Trace.Listeners.Remove(listener);
        }
    }
}
