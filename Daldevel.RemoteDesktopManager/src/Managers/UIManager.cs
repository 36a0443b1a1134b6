/*
 * Gives the rest of the program static access to the main window and its dialogs. These cover
 * message and confirmation boxes, wait-progress indicators, import and onboarding prompts,
 * temporary-access dialogs, and file and folder pickers, and nearly all of them are passed through
 * to UIService. The properties read, and where they have setters write, UIService's values
 * directly, so this class holds no copy of the main-form, message or view-mode state. A few
 * members reshape data on the way. They compose error text, map a canceled access prompt to null
 * and a non-Yes dialog result to false, and turn the save panel's callback into a plain return
 * value.
 */
using System;
using Daldevel.RemoteDesktopManager.Kernel;

namespace Daldevel.RemoteDesktopManager.Managers
{
    internal static class UIManager
    {
        /// <summary>
        /// Yields null when the main form has no TreeSource, thanks to the null-conditional.
        /// FrmMain itself is dereferenced without a check.
        /// </summary>
        internal static Client.ITreeList CurrentTreeView => UIService.FrmMain.TreeSource?.TreeView;
        /// <summary>
        /// The only property here that does not read UIService; it comes from
        /// ApplicationManager.ApplicationName.
        /// </summary>
        internal static string DefaultFormTitle => ApplicationManager.ApplicationName;
        internal static Forms.IMainForm FrmMain => UIService.FrmMain;
        internal static bool IsWaitProgressVisible => UIService.IsWaitProgressVisible;
        /// <summary>
        /// This property and the next two read and write UIService directly. A value set through
        /// UIManager is therefore the same value every other reader of UIService sees.
        /// </summary>
        internal static bool MainFormCreated { get => UIService.MainFormCreated; set => UIService.MainFormCreated = value; }
        internal static bool MessageShown { get => UIService.MessageShown; set => UIService.MessageShown = value; }
        internal static ViewMode ViewMode { get => UIService.ViewMode; set => UIService.ViewMode = value; }

        /// <summary>
        /// Each import method returns the Connection array produced by UIService, unchanged.
        /// </summary>
        public static Business.Connection[] ImportGenericCsv(ConnectionEngine engine)
        {
            return UIService.ImportGenericCSV(engine);
        }

        public static Business.Connection[] ImportRdcm(ConnectionEngine engine)
        {
            return UIService.ImportRdcm();
        }

        public static Business.Connection[] ImportRdm(ConnectionEngine engine)
        {
            return UIService.ImportRDM();
        }

        public static Business.Connection[] ImportRoyalTS(ConnectionEngine engine)
        {
            return UIService.ImportRoyalTS();
        }

        /// <summary>
        /// Unlike the imports above, this returns a sortable list of data sources rather than an
        /// array of connections.
        /// </summary>
        public static Business.SortableBindingList<Business.DataSources.BaseConnectionDataSource> Onboarding_ImportRDD()
        {
            return UIService.LoadRDDDatasources();
        }

        public static Business.Connection[] Onboarding_NetworkScan(ConnectionEngine engine)
        {
            return UIService.PromptImportWithNetworkScan(engine);
        }

        public static Business.DataSources.BaseConnectionDataSource Onboarding_SettingUpOtherDatasource()
        {
            return UIService.PromptOtherDatasourceOnboarding();
        }

        internal static void HideBackgroundWaitProgress()
        {
            UIService.HideBackgroundWaitProgress();
        }

        internal static void HideWaitProgress()
        {
            UIService.HideWaitProgress();
        }

        /// <summary>
        /// Overload that passes an explicit WaitProgressMode. The parameterless overload above lets
        /// UIService hide progress without one.
        /// </summary>
        internal static void HideWaitProgress(WaitProgressMode mode)
        {
            UIService.HideWaitProgress(mode);
        }

        internal static bool PromptToContinue(ConnectionEngine engine, string details)
        {
            return UIService.PromptToContinue(engine, details);
        }

        /// <summary>
        /// Unwraps the dialog result. A canceled prompt gives null, otherwise result.Request is
        /// returned, so callers must treat null as no request made.
        /// </summary>
        internal static Business.Entities.AccessRequestEntity PromptGrantTemporaryAccess(ConnectionEngine engine, Business.Connection connection)
        {
            var result = UIService.PromptGrantTemporaryAccess(engine, connection);

            return result.Canceled ? null : result.Request;
        }

        internal static Business.Entities.AccessRequestEntity PromptTemporaryAccessRequestDialog(ConnectionEngine engine, Business.Connection connection, AccessRequestAction action)
        {
            return UIService.PromptTemporaryAccessRequestDialog(engine, connection, action);
        }

        internal static Business.Entities.AccessRequestEntity PromptTemporaryAccessResponseDialog(ConnectionEngine engine, Business.Entities.AccessRequestEntity request, AccessRequestStatus action)
        {
            return UIService.PromptTemporaryAccessResponseDialog(engine, request, action);
        }

        internal static void RefreshView()
        {
            UIService.RefreshView();
        }

        internal static void RefreshView(bool checkOnline)
        {
            UIService.RefreshView(checkOnline);
        }

        internal static bool RestoreApplication(Forms.IMainForm mainForm, bool forceMaximize)
        {
            return UIService.RestoreApplication(mainForm, forceMaximize);
        }

        internal static void SetCurrentConnectionTreeLabel(string label, bool clearTree = false)
        {
            UIService.SetCurrentConnectionTreeLabel(label, clearTree);
        }

        internal static void ShowAccessDenied(Business.CanSaveResult result)
        {
            UIService.ShowAccessDenied(result);
        }

        internal static void ShowAsteriskMessage(string message, Core.IWindow inWindow = null)
        {
            UIService.ShowAsteriskMessage(message, inWindow);
        }

        /// <summary>
        /// The two counts and the format string are passed on unchanged. No range check is made
        /// here, so a count above assetMaximum reaches UIService as given.
        /// </summary>
        internal static void ShowBackgroundWaitProgress(int currentAssetCount, int assetMaximum, string format)
        {
            UIService.ShowBackgroundWaitProgress(currentAssetCount, assetMaximum, format);
        }

        internal static System.Windows.Forms.DialogResult ShowCancellableWaitProgress(string message, Action action, Action cancelAction)
        {
            return UIService.ShowCancellableWaitProgress(message, action, cancelAction);
        }

        /// <summary>
        /// A one-argument call binds to this overload, not the one below, because an overload
        /// needing no default values wins. To reach the other overload, pass defaultYesButton or
        /// messageBoxIcon.
        /// </summary>
        internal static bool ShowConfirmationMessage(string message)
        {
            return UIService.ShowConfirmationMessage(message);
        }

        internal static bool ShowConfirmationMessage(string message, bool defaultYesButton = false, System.Windows.Forms.MessageBoxIcon messageBoxIcon = System.Windows.Forms.MessageBoxIcon.Question)
        {
            return UIService.ShowConfirmationMessage(message, defaultYesButton, messageBoxIcon);
        }

        /// <summary>
        /// Routes through ShowErrorMessage below with showSendToSupport set to false, so the window
        /// choice made there applies here too.
        /// </summary>
        internal static bool ShowErrorDetailMessage(string message, string informativeText = null, bool openWithDetails = false, Core.IWindow inWindow = null)
        {
            return ShowErrorMessage(message, informativeText, openWithDetails, inWindow, false);
        }

        /// <summary>
        /// Joins the details with Environment.NewLine: ("a", "b", "c") becomes "a", "b" and "c" on
        /// three lines, an empty array gives an empty string, and a null array makes String.Join
        /// throw. A call with exactly one detail string binds to the overload above instead,
        /// because a normal-form match beats a params expansion.
        /// </summary>
        internal static bool ShowErrorDetailMessage(string message, params string[] detailsPerLine)
        {
            return ShowErrorMessage(message, System.String.Join(Environment.NewLine, detailsPerLine));
        }

        /// <summary>
        /// Chooses the UIService overload by inWindow: when it is null, the overload without a
        /// window parameter is used; otherwise inWindow is passed on. Both calls pass false for the
        /// two trailing flags.
        /// </summary>
        internal static bool ShowErrorMessage(string message, string informativeText = null, bool openWithDetails = false, Core.IWindow inWindow = null, bool showSendToSupport = false)
        {
            return inWindow is null ? 
                UIService.ShowErrorMessage(message, informativeText, false, false) :
                UIService.ShowErrorMessage(message, informativeText, inWindow, false, false);
        }

        internal static bool ShowExpiredSubscriptionMessage()
        {
            return UIService.ShowExpiredSubscriptionMessage();
        }

        /// <summary>
        /// Puts message first, then a blank line, then externalMessage. For example, message "Save
        /// failed" and externalMessage "Timeout" show "Save failed", an empty line, then "Timeout".
        /// </summary>
        internal static void ShowExternalErrorMessage(string externalMessage, string message)
        {
            UIService.ShowErrorMessage(message + Environment.NewLine + Environment.NewLine + externalMessage, false, false);
        }

        /// <summary>
        /// Reduces the dialog to a bool that is true only for DialogResult.Yes. Every other result,
        /// such as No or Cancel, gives false.
        /// </summary>
        internal static bool ShowGoOfflinePrompt(Business.DataSources.BaseConnectionDataSource connectionDataSource, Exception ex, string message, bool offlineModeAvailable = true, bool largeMode = false)
        {
            return UIService.ShowUnableToConnectToDataSource(connectionDataSource, ex, message, offlineModeAvailable, largeMode) == System.Windows.Forms.DialogResult.Yes;
        }

        internal static System.Windows.Forms.DialogResult ShowHelpYesNoMessage(string message, string helpUrl)
        {
            return UIService.ShowHelpYesNoMessage(message, helpUrl);
        }

        internal static void ShowMessage(string message)
        {
            UIService.ShowMessage(message);
        }

        internal static bool ShowOKCancelConfirmationMessage(string message)
        {
            return UIService.ShowOKCancelConfirmationMessage(message);
        }

        internal static System.Windows.Forms.DialogResult ShowOKCancelWarningMessage(string message)
        {
            return UIService.ShowOKCancelWarningMessage(message);
        }

        internal static System.Windows.Forms.DialogResult ShowPasswordComplexityValidation(Daldevel.Drawing.Image largeImage, string message, string details, bool canEdit, bool canContinue, bool canOK)
        {
            return UIService.ShowPasswordComplexityValidation(largeImage, message, details, canEdit, canContinue, canOK);
        }

        internal static PasswordPwnedValidationResult ShowPwndMessage(bool dontShowAlwaysIgnore)
        {
            return UIService.ShowPwndMessage(dontShowAlwaysIgnore);
        }

        internal static string ShowTextFieldDialog(ConnectionEngine engine, string title, string defaultValue = null, string label = null, Core.IWindow window = null, bool hideCancelButton = false, string[] existingNames = null)
        {
            return UIService.ShowTextFieldDialog(engine, title, defaultValue, label, window, hideCancelButton, existingNames);
        }

        internal static Core.ISharePasswordResult ShowPrivateKeyPassphrase(ConnectionEngine engine, string parametersKeyData, string interactiveHost)
        {
            return UIService.ShowPrivateKeyPassphrase(engine, parametersKeyData, interactiveHost);
        }

        internal static void ShowProxyPreAuthenticationWaitingPanel(System.Threading.CancellationTokenSource cancellationTokenSource, System.Threading.CancellationToken cancellationToken)
        {
            UIService.ShowProxyPreAuthenticationWaitingPanel(cancellationTokenSource, cancellationToken);
        }

        internal static void ShowValidationMessage(string message)
        {
            UIService.ShowValidationMessage(message);
        }

        internal static string ShowVerificationCodeDialog(string svgName, string title, string message)
        {
            return UIService.ShowVerificationCodeDialog(svgName, title, message);
        }

        internal static void ShowWaitProgress(string message)
        {
            UIService.ShowWaitProgress(message);
        }

        internal static void ShowWaitProgress(string message, int delay)
        {
            UIService.ShowWaitProgress(message, delay);
        }

        internal static void ShowWaitProgress(string message, WaitProgressMode progressMode)
        {
            UIService.ShowWaitProgress(message, progressMode);
        }

        /// <summary>
        /// Calls UIService.ShowWarningMessage with its flag fixed to false, so no caller can set it
        /// through this method.
        /// </summary>
        internal static void ShowWarningMessage(string message)
        {
            UIService.ShowWarningMessage(message, false);
        }

        /// <summary>
        /// The image overloads take custom button captions. This one leaves the cancel caption to
        /// UIService, while the overload further below takes cancelText as well.
        /// </summary>
        internal static System.Windows.Forms.DialogResult ShowYesNoCancelMessage(Daldevel.Drawing.Image largeImage, string message, string yesText, string noText)
        {
            return UIService.ShowYesNoCancelMessage(largeImage, message, yesText, noText);
        }

        internal static System.Windows.Forms.DialogResult ShowYesNoCancelMessage(string message)
        {
            return UIService.ShowYesNoCancelMessage(message);
        }

        internal static System.Windows.Forms.DialogResult ShowYesNoCancelMessage(Daldevel.Drawing.Image largeImage, string message, string yesText, string noText, string cancelText)
        {
            return UIService.ShowYesNoCancelMessage(largeImage, message, yesText, noText, cancelText);
        }

        internal static System.Windows.Forms.DialogResult ShowYesNoQuestionMessage(string message)
        {
            return UIService.ShowYesNoQuestionMessage(message);
        }

        internal static System.Windows.Forms.DialogResult ShowYesNoQuestionMessage(Daldevel.Drawing.Image largeImage, string message, string yes, string no)
        {
            return UIService.ShowYesNoQuestionMessage(largeImage, message, yes, no);
        }

        internal static System.Windows.Forms.DialogResult ShowYesNoWarningMessage(string message)
        {
            return UIService.ShowYesNoWarningMessage(message);
        }

        internal static void Sleep(int sleepTime)
        {
            UIService.Sleep(sleepTime);
        }
        public static string SelectHubHost(ConnectionEngine engine,
            Daldevel.Cloud.ApiWrapper.Models.UserService[] userServices)
        {
            return UIService.SelectHubHost(engine, userServices);
        }

        public static bool ShowForbiddenPasswords(ConnectionEngine engine)
        {
            return UIService.ShowForbiddenPasswords(engine);
        }

        public static string SaveFile(string[] filter, string defaultFileName)
        {
            string filePath = String.Empty;

            // Local callback that captures filePath. A null result is stored as String.Empty, so
            // SaveFile never returns null.
            void action(string result)
            {
                filePath = result ?? String.Empty;
            }

            // filePath is read as soon as this call returns, so only a callback made during
            // ShowSavePanel reaches the result. If the callback is never invoked, the method
            // returns String.Empty.
            UIService.ShowSavePanel(filter, defaultFileName, false, false, action, false);

            return filePath;
        }
        
        /// <summary>
        /// Returns the folder path string from UIService as is, with no check or conversion here.
        /// </summary>
        public static string ShowSelectFolder()
        {
            return UIService.ShowSelectFolder();
        }
    }
}
