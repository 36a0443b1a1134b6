using System.Windows.Forms;
using Daldevel.Cloud.ApiWrapper.Models;
using Daldevel.RemoteDesktopManager.Kernel;
using Xunit;

namespace Daldevel.Tests.Application;

public class UITests
{
    [Fact]
    public void ConfirmationAnsweredTwoIsTheSecondButton()
    {
        using var console = new ConsoleSession("2");
        Assert.False(UIService.ShowConfirmationMessage("Delete the entry?"));
        Assert.Contains("Delete the entry?", console.Output);
        Assert.Contains("2) No", console.Output);
    }

    [Fact]
    public void EndOfInputTakesTheDefaultButton()
    {
        using (new ConsoleSession())
        {
            Assert.False(UIService.ShowConfirmationMessage("Delete?", defaultYesButton: false));
            Assert.True(UIService.ShowConfirmationMessage("Delete?", defaultYesButton: true));
            Assert.Equal(DialogResult.Yes, UIService.ShowYesNoCancelMessage("Save?"));
        }

        using (new ConsoleSession("", "cancel", "maybe", "2"))
        {
            Assert.True(UIService.ShowConfirmationMessage("Delete?"));
            Assert.Equal(DialogResult.Cancel, UIService.ShowYesNoCancelMessage("Save?"));
            Assert.Equal(DialogResult.No, UIService.ShowYesNoWarningMessage("Go?"));
        }
    }

    [Fact]
    public void TextPromptRefusesAnExistingNameAndCancelsToNull()
    {
        using (var console = new ConsoleSession("web", "1", "", "mail", "1"))
        {
            Assert.Equal("mail", UIService.ShowTextFieldDialog(null, "Name", "server", existingNames: new[] { "Web" }));
            Assert.Contains("The name web is already used.", console.Output);
        }

        using (new ConsoleSession("typed", "2"))
        {
            Assert.Null(UIService.ShowTextFieldDialog(null, "Name"));
        }

        using (new ConsoleSession("", ""))
        {
            Assert.Equal("server", UIService.ShowTextFieldDialog(null, "Name", "server"));
        }
    }

    [Fact]
    public void PassphraseSelectionAndSaveFile()
    {
        using (new ConsoleSession("s3cret", "1", "", "2"))
        {
            var passphrase = UIService.ShowPrivateKeyPassphrase(null, "key", "host");
            Assert.False(passphrase.Canceled);
            Assert.Equal("s3cret", passphrase.Passphrase);
            Assert.True(UIService.ShowPrivateKeyPassphrase(null, "key", "host").Canceled);
        }

        var services = new[] { new UserService { Name = "A", Host = "a.test" }, new UserService { Name = "B", Host = "b.test" } };
        using (new ConsoleSession("2", "1", "B", "2"))
        {
            Assert.Equal("b.test", UIService.SelectHubHost(null, services));
            Assert.Null(UIService.SelectHubHost(null, services));
        }

        string folder = Directory.CreateTempSubdirectory().FullName;
        using (new ConsoleSession(Path.Combine(folder, "entries"), "-"))
        {
            var chosen = new List<string>();
            UIService.ShowSavePanel(new[] { "*.rdm" }, "export.rdm", false, false, chosen.Add, false);
            UIService.ShowSavePanel(new[] { "*.rdm" }, "export.rdm", false, false, chosen.Add, false);
            Assert.Equal(new[] { Path.Combine(folder, "entries.rdm"), null }, chosen);
        }

        Directory.Delete(folder, true);
    }

    [Fact]
    public void ErrorMessageAndWaitProgress()
    {
        using (var console = new ConsoleSession())
        {
            Assert.False(UIService.ShowErrorMessage("Failed", "line 1" + Environment.NewLine + "line 2", false, false));
            Assert.Contains("[Critical] Failed", console.Output);
            Assert.Contains("line 1" + Environment.NewLine + "line 2", console.Output);

            UIService.ShowWaitProgress("Loading", 60000);
            Assert.False(UIService.IsWaitProgressVisible);
            UIService.ShowWaitProgress("Loading");
            Assert.True(UIService.IsWaitProgressVisible);
            UIService.HideWaitProgress();
            Assert.False(UIService.IsWaitProgressVisible);
        }
    }
}
