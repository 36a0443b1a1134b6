/*
 * Drives UIManager's dialogs through scripted console input: each ConsoleSession supplies answers
 * in order, and the tests check both the returned value and the printed prompt. Buttons are picked
 * by number, an empty line or end of input takes the default, an answer that is not a choice is
 * read again, and text prompts repeat until a valid value is confirmed or the dialog is canceled.
 */
using System.Windows.Forms;
using Daldevel.Cloud.ApiWrapper.Models;
using Daldevel.RemoteDesktopManager.Managers;
using Xunit;

namespace Daldevel.Tests.Application;

public class UITests
{
    [Fact]
    public void ConfirmationAnsweredTwoIsTheSecondButton()
    {
        // '2' picks the second listed button, 'No', so the result is false.
        using var console = new ConsoleSession("2");
        Assert.False(UIManager.ShowConfirmationMessage("Delete the entry?"));
        Assert.Contains("Delete the entry?", console.Output);
        Assert.Contains("2) No", console.Output);
    }

    [Fact]
    public void EndOfInputTakesTheDefaultButton()
    {
        using (new ConsoleSession())
        {
            Assert.False(UIManager.ShowConfirmationMessage("Delete?", defaultYesButton: false));
            Assert.True(UIManager.ShowConfirmationMessage("Delete?", defaultYesButton: true));
            // With no input left, the yes-no-cancel prompt falls back to its default, Yes.
            Assert.Equal(DialogResult.Yes, UIManager.ShowYesNoCancelMessage("Save?"));
        }

        // The empty line takes the default Yes, 'cancel' picks Cancel, and 'maybe' is not a
        // choice, so the warning prompt reads again and takes '2' for No.
        using (new ConsoleSession("", "cancel", "maybe", "2"))
        {
            Assert.True(UIManager.ShowConfirmationMessage("Delete?"));
            Assert.Equal(DialogResult.Cancel, UIManager.ShowYesNoCancelMessage("Save?"));
            Assert.Equal(DialogResult.No, UIManager.ShowYesNoWarningMessage("Go?"));
        }
    }

    [Fact]
    public void TextPromptRefusesAnExistingNameAndCancelsToNull()
    {
        // The name check ignores case: 'web' is refused against 'Web' with the message below, and
        // the prompt repeats until 'mail' is confirmed with '1'.
        using (var console = new ConsoleSession("web", "1", "", "mail", "1"))
        {
            Assert.Equal("mail", UIManager.ShowTextFieldDialog(null, "Name", "server", existingNames: new[] { "Web" }));
            Assert.Contains("The name web is already used.", console.Output);
        }

        using (new ConsoleSession("typed", "2"))
        {
            Assert.Null(UIManager.ShowTextFieldDialog(null, "Name"));
        }

        using (new ConsoleSession("", ""))
        {
            Assert.Equal("server", UIManager.ShowTextFieldDialog(null, "Name", "server"));
        }
    }

    [Fact]
    public void PassphraseSelectionAndSaveFile()
    {
        // '1' confirms the typed passphrase; in the second call an empty passphrase followed by
        // '2' ends canceled.
        using (new ConsoleSession("s3cret", "1", "", "2"))
        {
            var passphrase = UIManager.ShowPrivateKeyPassphrase(null, "key", "host");
            Assert.False(passphrase.Canceled);
            Assert.Equal("s3cret", passphrase.Passphrase);
            Assert.True(UIManager.ShowPrivateKeyPassphrase(null, "key", "host").Canceled);
        }

        var services = new[] { new UserService { Name = "A", Host = "a.test" }, new UserService { Name = "B", Host = "b.test" } };
        // The first call picks the second service and confirms, returning its host 'b.test'; the
        // second call's answers end in a cancel, returning null.
        using (new ConsoleSession("2", "1", "B", "2"))
        {
            Assert.Equal("b.test", UIManager.SelectHubHost(null, services));
            Assert.Null(UIManager.SelectHubHost(null, services));
        }

        string folder = Directory.CreateTempSubdirectory().FullName;
        // A path typed without an extension gains '.rdm' from the filter; '-' cancels and gives an
        // empty string rather than null.
        using (new ConsoleSession(Path.Combine(folder, "entries"), "-"))
        {
            Assert.Equal(Path.Combine(folder, "entries.rdm"), UIManager.SaveFile(new[] { "*.rdm" }, "export.rdm"));
            Assert.Equal(string.Empty, UIManager.SaveFile(new[] { "*.rdm" }, "export.rdm"));
        }

        Directory.Delete(folder, true);
    }

    [Fact]
    public void ErrorMessageAndWaitProgress()
    {
        using (var console = new ConsoleSession())
        {
            // The error detail dialog returns false, prints the title under a '[Critical]' tag and
            // joins the detail lines with the platform newline.
            Assert.False(UIManager.ShowErrorDetailMessage("Failed", "line 1", "line 2"));
            Assert.Contains("[Critical] Failed", console.Output);
            Assert.Contains("line 1" + Environment.NewLine + "line 2", console.Output);

            // With a delay given, here 60000, the wait progress is not shown at once; without one
            // it shows immediately.
            UIManager.ShowWaitProgress("Loading", 60000);
            Assert.False(UIManager.IsWaitProgressVisible);
            UIManager.ShowWaitProgress("Loading");
            Assert.True(UIManager.IsWaitProgressVisible);
            UIManager.HideWaitProgress();
            Assert.False(UIManager.IsWaitProgressVisible);
        }
    }
}
