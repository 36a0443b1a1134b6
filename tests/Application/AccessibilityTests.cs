/*
 * Checks ApplicationManager.CheckAssistiveAccessEnabled against the accessibility trust file. When
 * the current process's name is in that file, the call returns true at once and prints nothing.
 * When it is missing, the call prints the permission message with its numbered choices, reads one
 * answer from the console session, and returns false.
 */
using ApplicationServices;
using Daldevel.RemoteDesktopManager.Managers;
using Xunit;

namespace Daldevel.Tests.Application;

public class AccessibilityTests
{
    [Fact]
    public void TrustedProcessIsAnsweredAtOnce()
    {
        using var config = new ConfigFolder();
        // The trust file's folder may not exist yet, so it is created before the current process's
        // name and a newline are written into the file.
        Directory.CreateDirectory(Path.GetDirectoryName(AccessibilityTrust.TrustFileName));
        File.WriteAllText(AccessibilityTrust.TrustFileName, System.Diagnostics.Process.GetCurrentProcess().ProcessName + "\n");

        // With no answers the session's standard input is empty; the empty output shows that no
        // prompt was written at all.
        using var console = new ConsoleSession();
        Assert.True(ApplicationManager.CheckAssistiveAccessEnabled());
        Assert.Equal(string.Empty, console.Output);
    }

    [Fact]
    public void UntrustedProcessGetsTheMessageWithItsActionThenTheStateAgain()
    {
        using var config = new ConfigFolder();
        // Precondition: the current process must not be trusted, otherwise the false result and
        // the message below could not be expected.
        Assert.False(AccessibilityTrust.IsTrusted(System.Diagnostics.Process.GetCurrentProcess().ProcessName));

        // One answer, "1", is queued for the prompt. The output must hold both the message and its
        // second choice, "2) Open System Preferences".
        using var console = new ConsoleSession("1");
        Assert.False(ApplicationManager.CheckAssistiveAccessEnabled());
        Assert.Contains("would like to control this computer using accessibility features", console.Output);
        Assert.Contains("2) Open System Preferences", console.Output);
    }
}
