/*
 * Tests how OptionService splits options into separately saved groups inside a temporary config
 * folder. The extension, sensitive and encryption groups each write only their own file, and none
 * of those saves writes the main option file. Reloading reads every group back, while a main-file
 * value that was set but never saved returns to its default. Further cases cover the guard against
 * saving before loading, the backup copy, the default file's new-configuration flag, the restart
 * snapshot's XML round trip, and logging off data sources when the list is cleared.
 */
using Daldevel.RemoteDesktopManager.Business.Options;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Services;
using Xunit;

namespace Daldevel.Tests.Options;

public class OptionGroupTests
{
    [Fact]
    public void EachGroupSavesOnItsOwn()
    {
        using var folder = new ConfigFolder();
        var service = new OptionService();
        service.LoadOptions();
        service.OptionExtension.HttpBrowserLinkerApplicationKey = "linker";
        service.OptionSensitive.LocalLicenseToken = "token";
        service.OptionEncryption.EncryptionInfo = "info";
        // PingTimeout belongs to the main option file, which no call below saves, so it reads back
        // as the default 1000 after the reload.
        service.PingTimeout = 1234;

        // Each group save is checked against the files of the groups not yet saved, which must
        // still be absent.
        service.SaveOptionExtension();
        Assert.True(File.Exists(FileManager.OptionExtensionFileName));
        Assert.False(File.Exists(FileManager.OptionSensitiveFileName));
        Assert.False(File.Exists(FileManager.OptionEncryptionFileName));
        Assert.False(File.Exists(FileManager.OptionFileName));
        service.SaveOptionsSensitive();
        Assert.False(File.Exists(FileManager.OptionEncryptionFileName));
        service.SaveOptionsEncryption();
        Assert.False(File.Exists(FileManager.OptionFileName));

        // The service's HttpBrowserLinkerApplicationKey reads the value set through
        // OptionExtension.
        service.LoadOptions();
        Assert.Equal("linker", service.HttpBrowserLinkerApplicationKey);
        Assert.Equal("token", service.OptionSensitive.LocalLicenseToken);
        Assert.Equal("info", service.OptionEncryption.EncryptionInfo);
        Assert.Equal(1000, service.PingTimeout);

        // ClearLocalLicenseToken writes the cleared token to disk, since a fresh load reads an
        // empty string rather than "token".
        service.ClearLocalLicenseToken();
        service.LoadOptions();
        Assert.Equal(string.Empty, service.OptionSensitive.LocalLicenseToken);
    }

    [Fact]
    public void SaveBeforeLoadIsSkippedUnlessForced()
    {
        using var folder = new ConfigFolder();
        var service = new OptionService();
        service.PingTimeout = 1500;
        // Before LoadOptions a save writes no file; forceSave writes it anyway, and the value
        // survives the load that follows.
        service.SaveOptions();
        Assert.False(File.Exists(FileManager.OptionFileName));

        service.SaveOptions(forceSave: true);
        service.LoadOptions();
        Assert.Equal(1500, service.PingTimeout);
    }

    [Fact]
    public void BackupKeepsACopyOfTheCurrentFile()
    {
        using var folder = new ConfigFolder();
        var service = new OptionService();
        // With no current option file there is nothing to copy, so no backup file appears.
        service.BackupCurrentOptionFileName();
        Assert.False(File.Exists(FileManager.BackupOptionFileName));

        service.LoadOptions();
        service.PingTimeout = 2000;
        service.SaveOptions();
        // The backup is taken while the file holds 2000, so it keeps that value after the main
        // file is saved again with 3000.
        service.BackupCurrentOptionFileName();
        service.PingTimeout = 3000;
        service.SaveOptions();

        Assert.Equal(2000, SerializationManager.LoadObjectFromFile<Option>(FileManager.BackupOptionFileName).PingTimeout);
        service.LoadOptions();
        Assert.Equal(3000, service.PingTimeout);
    }

    [Fact]
    public void DefaultFileAsksForTheNewConfiguration()
    {
        using var folder = new ConfigFolder();
        var service = new OptionService();
        // With no default file the check is false; afterward it follows the UseNewConfiguration
        // value saved in that file.
        Assert.False(service.CheckDefaultFileForUseNewConfigurationValue());

        SerializationManager.SaveObjectToFile(new Option { UseNewConfiguration = true }, FileManager.DefaultOptionFileName);
        Assert.True(service.CheckDefaultFileForUseNewConfigurationValue());
        SerializationManager.SaveObjectToFile(new Option(), FileManager.DefaultOptionFileName);
        Assert.False(service.CheckDefaultFileForUseNewConfigurationValue());
    }

    [Fact]
    public void RestartSnapshotIsXmlKeepingUnknownElements()
    {
        using var folder = new ConfigFolder();
        // RestartOptions.Current reflects the static OptionManager.Options, so the location set
        // here shows in the snapshot's XML.
        OptionManager.Options.DataSourceLocation = Daldevel.RemoteDesktopManager.Business.DataSourceLocation.Shared;
        string xml = RestartOptions.Current.ToString();
        Assert.Contains("<DataSourceLocation>Shared</DataSourceLocation>", xml);

        // An element the class doesn't know is spliced in. After deserializing, the location comes
        // from the XML rather than from the Local value set meanwhile, and ToString writes the
        // unknown element back out.
        xml = xml.Replace("</RestartOptions>", "<Later>kept</Later></RestartOptions>");
        OptionManager.Options.DataSourceLocation = Daldevel.RemoteDesktopManager.Business.DataSourceLocation.Local;
        var read = SerializationManager.LoadObjectFromString<RestartOptions>(xml);
        Assert.Equal(Daldevel.RemoteDesktopManager.Business.DataSourceLocation.Shared, read.DataSourceLocation);
        Assert.Contains("<Later>kept</Later>", read.ToString());
    }

    [Fact]
    public void ClearingTheDataSourceListLogsOffItsDataSources()
    {
        var options = new Option();
        // The data source points at a file that doesn't exist and is loaded before joining the
        // list; clearing the list must log it off and remove it.
        var dataSource = new Daldevel.RemoteDesktopManager.Business.DataSources.BaseConnectionDataSource { FileName = "absent.xml" };
        dataSource.Load();
        options.DataSourceListAdd(dataSource);

        options.DataSourceListClear();

        Assert.False(dataSource.IsLogged);
        Assert.Empty(options.DataSources);
    }
}
