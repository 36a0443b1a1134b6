/*
 * Exercises the application's start and stop path: Program.Main against a temporary config folder
 * and scripted console input, the two initialization phases, the exit run loop, disposal, forced
 * exit and the static identity values. Each test wraps the shared state in a ConfigFolder and,
 * where prompts or output matter, a ConsoleSession, both disposed by using so the next test starts
 * clean. Handlers added to the shared NSApplication are removed in finally blocks, so a failed
 * assertion cannot leave them firing in later tests.
 */
using AppKit;
using Daldevel.RemoteDesktopManager;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Kernel;
using Daldevel.RemoteDesktopManager.Managers;
using Xunit;

namespace Daldevel.Tests.Application;

public class StartStopTests
{
    [Fact]
    public void ProgramStartsWithAnEmptyConfigFolderRunsItsHeartbeatAndStopsAtEndOfInput()
    {
        // The fresh folder holds no options file, so the File.Exists assertion below shows Main
        // wrote one itself.
        using var config = new ConfigFolder();
        // No input lines are scripted, so the first read hits end of input; Main is still expected
        // to return 0 and leave IsExiting set.
        using var console = new ConsoleSession();
        int heartbeats = 0;
        // Counts Heartbeat raises; exactly one is expected across a whole run of Main.
        EventHandler count = (sender, e) => heartbeats++;
        NSApplication.SharedApplication.Heartbeat += count;

        try
        {
            Assert.Equal(0, Program.Main(new string[0]));
        }
        finally
        {
            // Removed in finally so the counter stops counting even when Main throws.
            NSApplication.SharedApplication.Heartbeat -= count;
        }

        Assert.Equal(1, heartbeats);
        // Confirms Main is the assembly entry point, so the call above ran the same method a real
        // launch runs.
        Assert.Equal(typeof(Program).GetMethod("Main"), typeof(Program).Assembly.EntryPoint);
        Assert.True(OptionManager.OptionsLoaded);
        Assert.Contains("Welcome to " + ApplicationManager.ApplicationName, console.Output);
        Assert.True(File.Exists(FileManager.OptionFileName));
        Assert.True(ApplicationManager.IsExiting);
    }

    [Fact]
    public void PhaseOneSetsTheDirectoryLoadsTheOptionsAndTheAppearance()
    {
        using var config = new ConfigFolder();
        OptionManager.Options.CommonUITheme = CommonUITheme.Dark;
        OptionManager.SaveOptions(true);
        // Moving the current directory away lets the assertion below show that phase one sets it
        // back to the application's base directory.
        Directory.SetCurrentDirectory(Path.GetTempPath());

        // Null means start-up goes on; the second-instance test shows -1 when it must stop.
        Assert.Null(ApplicationManager.InitializePhaseOne(new string[0]));

        // A trailing '/' is trimmed on both sides because the base directory form can end in a
        // separator while the current directory does not.
        Assert.Equal(Path.GetFullPath(AppContext.BaseDirectory).TrimEnd('/'), Directory.GetCurrentDirectory().TrimEnd('/'));
        Assert.False(ApplicationManager.DesignMode);
        // The saved Dark theme maps to the dark aqua appearance; with System saved below,
        // Appearance is left null so the platform setting applies.
        Assert.Equal(NSAppearance.NameDarkAqua, NSApplication.SharedApplication.Appearance.Name);
        Assert.Equal(FileManager.CurrentSSLCertificateKnownHostFileName, Daldevel.Protocols.DaldevelProtocols.SslCertificateKnownHostsPath);

        OptionManager.Options.CommonUITheme = CommonUITheme.System;
        OptionManager.SaveOptions();
        Assert.Null(ApplicationManager.InitializePhaseOne(new string[0]));
        Assert.Null(NSApplication.SharedApplication.Appearance);
    }

    [Fact]
    public void SecondInstanceQuitsUnlessTheOptionsAllowSeveral()
    {
        using var config = new ConfigFolder();
        InstanceManager.InstanceName = ApplicationManager.ApplicationName;
        Directory.CreateDirectory(FileManager.ApplicationDataDirectory);
        // The lock file is held open with FileShare.None for the whole block, so phase one finds
        // it taken, as a running instance would leave it.
        using (new FileStream(InstanceManager.LockFileName, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None))
        {
            // -1 tells the caller to quit.
            Assert.Equal(-1, ApplicationManager.InitializePhaseOne(new string[0]));

            // Once AllowMultiInstance is saved, the same held lock no longer stops start-up.
            OptionManager.Options.AllowMultiInstance = true;
            OptionManager.SaveOptions(true);
            Assert.Null(ApplicationManager.InitializePhaseOne(new string[0]));
        }
    }

    [Fact]
    public void DoExitEndsTheRunLoopAndClosingIsAnnounced()
    {
        using var console = new ConsoleSession("still running");
        // DoExit on the first heartbeat makes Run return rather than keep the loop going.
        EventHandler exit = (sender, e) => ApplicationManager.DoExit();
        NSApplication.SharedApplication.Heartbeat += exit;
        bool closing = false;
        EventHandler closed = (sender, e) => closing = true;
        ApplicationManager.ApplicationClosing += closed;

        try
        {
            NSApplication.SharedApplication.Run();
            // The closing event is raised by hand after Run returns; the test checks it reaches
            // ApplicationClosing subscribers.
            ApplicationManager.OnApplicationClosing();
        }
        finally
        {
            NSApplication.SharedApplication.Heartbeat -= exit;
            ApplicationManager.ApplicationClosing -= closed;
        }

        Assert.False(NSApplication.SharedApplication.IsRunning);
        Assert.True(closing);
    }

    [Fact]
    public void PhaseTwoOnboardsWhenAskedUnlessLockedAndTheHeartbeatRunsTheTicks()
    {
        using var config = new ConfigFolder();
        OptionManager.LoadOptions();
        // The onboarding flag is set while locked, so the first phase-two call shows no
        // onboarding; after unlocking, the second call shows it and clears the flag.
        OptionManager.Options.PromptOnboardingOnStartUp = true;
        // With an interval of 1, the 30 ticks below are expected to produce the '[Local] 0'
        // refresh line.
        OptionManager.Options.AutoRefreshStateInterval = 1;
        LockManager.IsLocked = true;

        using (var console = new ConsoleSession())
        {
            ApplicationManager.InitializePhaseTwo(new string[0]);
            Assert.DoesNotContain("Welcome", console.Output);
            // Even while locked, phase two still creates the main form and a data source engine.
            Assert.True(UIService.MainFormCreated);
            Assert.NotNull(EngineCurrencyManager.DataSourceEngine);
        }

        LockManager.IsLocked = false;
        using (var console = new ConsoleSession())
        {
            ApplicationManager.InitializePhaseTwo(new string[0]);
            Assert.Contains("Welcome", console.Output);
            Assert.False(OptionManager.Options.PromptOnboardingOnStartUp);

            for (int tick = 0; tick < 30; tick++)
            {
                TickManager.Tick();
            }

            Assert.Contains("[Local] 0", console.Output);
        }

        // The scripted answers walk the onboarding prompts; the output lists '1. Xml' as a
        // numbered choice, and the typed 'Mine' becomes the name of the default data source.
        using (var console = new ConsoleSession("2", "1", "1", "Mine"))
        {
            UIService.StartOnBoarding();
            Assert.Matches(@"1\. Xml\s+choice>", console.Output);
        }

        // Reloading from disk shows the onboarding choice was saved, not only kept in memory.
        OptionManager.LoadOptions();
        Assert.Equal("Mine", DataSourceManager.DefaultDataSource.Name);
    }

    [Fact]
    public void AtStartTheApplicationPasswordIsAskedUntilRightAndTheProtectedSecretComesBack()
    {
        using var config = new ConfigFolder();
        OptionManager.LoadOptions();
        OptionManager.Options.TwoFactorDuo = "duo-secret";
        using (new ConsoleSession("app-password", "", "app-password", ""))
        {
            // The scripted lines answer ChangeMasterKey's prompts, protecting the options under an
            // application password; the Duo value set just before is what must survive the
            // restart.
            ActionManager.ChangeMasterKey(null);
        }

        // Clearing the held key and password puts the process back in its new-process state, so
        // Main has to ask for the password again.
        UnsafeAdvancedEncryptionManager.Masterkey = null;
        OptionManager.Options.ApplicationPassword = null;
        // The wrong password is refused with the message checked below, then the right one is
        // accepted and Main returns 0.
        using (var console = new ConsoleSession("wrong", "", "", "app-password", ""))
        {
            Assert.Equal(0, Program.Main(new string[0]));
            Assert.Contains("The entered password is invalid.", console.Output);
        }

        Assert.False(LockManager.IsLocked);
        // The Duo value set before the restart reads back unchanged once the right password
        // unlocks the options.
        Assert.Equal("duo-secret", OptionManager.Options.TwoFactorDuo);
    }

    [Fact]
    public void DisposeEmptiesTheTemporaryFolderForcesBackupsAndLogsOff()
    {
        using var config = new ConfigFolder();
        OptionManager.LoadOptions();
        // The Sparkle folder must survive the temporary-folder cleanup while the loose file is
        // deleted.
        string sparkle = Path.Combine(FileManager.TempDirectory, "org.sparkle-project.Sparkle");
        Directory.CreateDirectory(sparkle);
        File.WriteAllText(Path.Combine(FileManager.TempDirectory, "left.tmp"), "x");
        ConnectionEngine engine = DataSourceManager.OpenDataSource(DataSourceManager.DefaultDataSource);
        // Adding an entry gives Dispose something to back up; the one backup file written must
        // contain its name.
        ActionManager.AddConnection(engine, new Connection { Name = "kept", ConnectionType = ConnectionType.RemoteDesktop }, false, false);

        ApplicationManager.Dispose();

        Assert.False(File.Exists(Path.Combine(FileManager.TempDirectory, "left.tmp")));
        Assert.True(Directory.Exists(sparkle));
        Assert.Contains("kept", File.ReadAllText(Assert.Single(Directory.GetFiles(BackupManager.BackupDirectory))));
        Assert.False(engine.DataSource.IsLogged);
    }

    [Theory]
    [InlineData(DefaultBoolean.True, true)]
    [InlineData(DefaultBoolean.Default, false)]
    public void ForceExitLocksTheDataSourceOnlyWhenItsSettingSays(DefaultBoolean autoLockOnClose, bool locked)
    {
        using var config = new ConfigFolder();
        OptionManager.LoadOptions();
        LockManager.IsLocked = false;
        ConnectionEngine engine = DataSourceManager.OpenDataSource(DataSourceManager.DefaultDataSource);
        engine.DataSource.Settings.AutoLockOnClose = autoLockOnClose;

        // ForceExit returns true either way; AutoLockOnClose decides the rest: True locks and logs
        // the data source off, Default leaves it unlocked and logged in.
        Assert.True(ApplicationManager.ForceExit(engine));

        Assert.Equal(locked, LockManager.IsLocked);
        Assert.Equal(!locked, engine.DataSource.IsLogged);
    }

    [Fact]
    public void IdentityAndStatus()
    {
        Assert.Equal("Daldevel Remote Connection Manager", ApplicationManager.ApplicationName);
        Assert.Equal(typeof(ApplicationManager).Assembly.GetName().Version.ToString(), ApplicationManager.Version);
        Assert.True(ApplicationManager.IsMac && ApplicationManager.IsRemoteDesktopManager && ApplicationManager.Is64Bit);
        Assert.False(ApplicationManager.IsAgent || ApplicationManager.IsHubImporter || ApplicationManager.Is32Bit);
        // Memory is whole megabytes with an ' MB' suffix, and running time is hh:mm:ss, such as
        // 00:00:03.
        Assert.Matches(@"^\d+ MB$", ApplicationManager.MemoryUsageText);
        Assert.Matches(@"^\d\d:\d\d:\d\d$", ApplicationManager.RunningSinceText);
        Assert.True(ApplicationManager.StartDateTime <= DateTime.Now);

        // The application's descriptor list adds entries beyond ConnectionTypeManager.Descriptors,
        // including names starting 'Session tool (' and 'Credential (', so it is strictly longer.
        string[] names = ApplicationManager.ConnectionTypeDescriptors.Select(d => d.Name).ToArray();
        Assert.Contains(names, name => name.StartsWith("Session tool ("));
        Assert.Contains(names, name => name.StartsWith("Credential ("));
        Assert.True(names.Length > ConnectionTypeManager.Descriptors.Length);
    }
}
