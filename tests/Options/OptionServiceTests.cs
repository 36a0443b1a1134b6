/*
 * Tests that options saved through OptionService survive a simulated restart: with no config
 * folder, LoadOptions gives defaults, SaveOptions creates the folder, and after
 * OptionManager.LoadOptions rereads the file, a fresh service sees the changed values.
 */
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Services;
using Xunit;

namespace Daldevel.Tests.Options;

public class OptionServiceTests
{
    [Fact]
    public void ChangedOptionsSavedAreThereAfterARestart()
    {
        using var folder = new ConfigFolder();
        Directory.Delete(folder.Path); // a new user has no config folder yet
        var service = new OptionService();
        service.LoadOptions();
        Assert.True(service.OptionsLoaded);
        Assert.Equal(1000, service.PingTimeout);
        Assert.Equal(CommonUITheme.System, service.Theme);

        service.PingTimeout = 2500;
        service.Theme = CommonUITheme.Dark;
        service.PasswordGenerator = new PasswordConfiguration { Length = 32, UseSymbols = false };
        service.SelectHostByOption = HostValue.Name;
        service.SaveOptions();
        // SaveOptions creates the missing config folder before writing.
        Assert.True(Directory.Exists(folder.Path));

        // The static options are reloaded from disk first, so the new service is built from what
        // was saved.
        OptionManager.LoadOptions();
        service = new OptionService();
        Assert.Equal(2500, service.PingTimeout);
        Assert.Equal(CommonUITheme.Dark, service.Theme);
        Assert.Equal(32, service.PasswordGenerator.Length);
        Assert.False(service.PasswordGenerator.UseSymbols);
        Assert.Equal(HostValue.Name, service.SelectHostByOption);
        // AllowTabArrangement was never set, so it keeps its default of true.
        Assert.True(service.AllowTabArrangement);
    }
}
