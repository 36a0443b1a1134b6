using AppKit;
using Daldevel.RemoteDesktopManager.Business.DataSources;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Properties;

namespace Daldevel.RemoteDesktopManager.Kernel
{
    /// <summary>
    /// The user interface's part in the application's start.
    /// </summary>
    public static partial class UIService
    {
        /// <summary>
        /// Set while a server certificate waits for the user's answer on the next heartbeat.
        /// </summary>
        public static bool WillPromptForCertificate { get; set; }

        /// <summary>
        /// Opens the default data source.
        /// </summary>
        public static void Initialize()
        {
            MainFormCreated = true;
            SetCurrentConnectionTreeLabel(DataSourceManager.OpenDataSource(DataSourceManager.DefaultDataSource).DataSource.Name);
        }

        /// <summary>
        /// Welcomes the user and offers to set up the data source; the choice is saved so that the
        /// onboarding doesn't come back unasked.
        /// </summary>
        public static void StartOnBoarding()
        {
            if (Alert(string.Format(MsgResources.WelcomeToX, ApplicationManager.ApplicationName), MsgResources.OnboardingSetUpDataSource, NSAlertStyle.Informational, 0, null, UIResources.butOK, UIResources.butAddDataSource) == 1)
            {
                BaseConnectionDataSource dataSource = PromptOtherDatasourceOnboarding();
                if (dataSource != null)
                {
                    OptionManager.Options.DataSourceListAdd(dataSource);
                    OptionManager.SetDataSourceToDefault(dataSource.ID);
                    SetCurrentConnectionTreeLabel(DataSourceManager.OpenDataSource(dataSource).DataSource.Name);
                }
            }

            OptionManager.Options.PromptOnboardingOnStartUp = false;
            OptionManager.SaveOptions(true);
        }

        /// <summary>
        /// Refreshes the entries of every vault of the engine's data source, when it is connected.
        /// </summary>
        public static void DoPromptRefreshAllVaults(ConnectionEngine engine)
        {
            if (engine?.DataSource != null && engine.DataSource.IsLogged)
            {
                ActionService.RefreshConnections(engine);
            }
        }
    }
}
