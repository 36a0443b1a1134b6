/*
 * Checks the list of open-source components the program credits: how many distinct names it holds,
 * that every entry has a licence, licence file, website and source link, and where versions come
 * from. Mono's version is expected as a fixed value. Other versions are read from the file version
 * of a library beside the entry assembly, and are empty when that file is absent.
 */
using System.Diagnostics;
using System.Reflection;
using Daldevel.RemoteDesktopManager.Managers;
using Xunit;

namespace Daldevel.Tests.ImportExport;

public class OpenSourceManagerTests
{
    [Fact]
    public void EveryComponentIsListedWithItsLicenceAndVersion()
    {
        var licenses = OpenSourceManager.OpenSourceLicenses;

        Assert.Equal(31, licenses.Select(l => l.Name).Distinct().Count());
        Assert.All(licenses, l => Assert.False(string.IsNullOrEmpty(l.LicenseName) || string.IsNullOrEmpty(l.LicenseFileName) || string.IsNullOrEmpty(l.Website) || string.IsNullOrEmpty(l.SourceLink)));
        Assert.Equal("6.12", licenses.Single(l => l.Name == "Mono").Version);
        // Files absent beside the program give an empty version.
        Assert.Equal(string.Empty, licenses.Single(l => l.Name == "Amazon Web Services SDK").Version);
        Assert.Equal(string.Empty, licenses.Single(l => l.Name == "Avalonia").Version);
        // A file beside the program gives its file version.
        var json = Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "Newtonsoft.Json.dll");
        Assert.Equal(FileVersionInfo.GetVersionInfo(json).FileVersion, licenses.Single(l => l.Name == "JSON.Net").Version);
    }
}
