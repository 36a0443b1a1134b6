using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using AppKit;
using Daldevel.Cloud.ApiWrapper.Models;
using Daldevel.Drawing;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.DataSources;
using Daldevel.RemoteDesktopManager.Business.Entities;
using Daldevel.RemoteDesktopManager.Core;
using Daldevel.RemoteDesktopManager.Forms;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Properties;

namespace Daldevel.RemoteDesktopManager.Kernel
{
    /// <summary>
    /// The program's user interface. Every prompt is an AppKit alert (with an accessory text field,
    /// secure field or pop-up list) or a save/open panel; wait progress and the view are written
    /// as lines of text.
    /// </summary>
    public static partial class UIService
    {
        private static string currentConnectionTreeLabel = string.Empty;
        private static DateTime waitProgressVisibleFrom = DateTime.MaxValue;

        public static IMainForm FrmMain { get; set; }

        public static bool IsWaitProgressVisible => DateTime.Now >= waitProgressVisibleFrom;

        public static bool MainFormCreated { get; set; }

        /// <summary>
        /// True while an alert is shown.
        /// </summary>
        public static bool MessageShown { get; set; }

        /// <summary>
        /// The entry selected in the view.
        /// </summary>
        public static Connection SelectedConnection { get; set; }

        public static ViewMode ViewMode { get; set; }

        #region Window

        public static bool RestoreApplication(IMainForm mainForm, bool forceMaximize)
        {
            return mainForm != null && mainForm.Restore(forceMaximize);
        }

        #endregion

        #region Messages

        public static void ShowMessage(string message)
        {
            Alert(message, null, NSAlertStyle.Informational, 0, null, UIResources.butOK);
        }

        /// <summary>
        /// A message with a second button that runs the action.
        /// </summary>
        public static void ShowMessageWithAction(string message, string informativeText, string actionText, EventHandler action)
        {
            if (Alert(message, informativeText, NSAlertStyle.Informational, 0, null, UIResources.butOK, actionText) == 1)
            {
                action(null, EventArgs.Empty);
            }
        }

        public static void ShowAsteriskMessage(string message, IWindow inWindow = null)
        {
            Alert(message, null, NSAlertStyle.Informational, 0, inWindow, UIResources.butOK);
        }

        public static void ShowValidationMessage(string message)
        {
            Alert(message, null, NSAlertStyle.Warning, 0, null, UIResources.butOK);
        }

        /// <summary>
        /// With showSendToSupport a second button offers to send the message to support; true when
        /// the user chose it.
        /// </summary>
        public static bool ShowWarningMessage(string message, bool showSendToSupport)
        {
            return ShowProblem(message, null, NSAlertStyle.Warning, null, showSendToSupport);
        }

        public static bool ShowErrorMessage(string message, bool openWithDetails = false, bool showSendToSupport = false)
        {
            return ShowProblem(message, null, NSAlertStyle.Critical, null, showSendToSupport);
        }

        /// <summary>
        /// The informative text holds the details; on this host they are always written out, open.
        /// </summary>
        public static bool ShowErrorMessage(string message, string informativeText, bool openWithDetails, bool showSendToSupport)
        {
            return ShowProblem(message, informativeText, NSAlertStyle.Critical, null, showSendToSupport);
        }

        public static bool ShowErrorMessage(string message, string informativeText, IWindow inWindow, bool openWithDetails, bool showSendToSupport)
        {
            return ShowProblem(message, informativeText, NSAlertStyle.Critical, inWindow, showSendToSupport);
        }

        public static void ShowAccessDenied(CanSaveResult result)
        {
            ShowProblem(string.IsNullOrEmpty(result?.Message) ? MsgResources.AccessDenied : result.Message, null, NSAlertStyle.Warning, null, false);
        }

        /// <summary>
        /// True when the user chooses to renew the subscription.
        /// </summary>
        public static bool ShowExpiredSubscriptionMessage()
        {
            return Alert(MsgResources.YourSubscriptionHasExpired, null, NSAlertStyle.Warning, 0, null, UIResources.butRenew, UIResources.butCancel) == 0;
        }

        public static bool ShowForbiddenPasswords(ConnectionEngine engine)
        {
            return ShowConfirmationMessage(MsgResources.ThisPasswordIsForbiddenKeepIt, false, MessageBoxIcon.Warning);
        }

        public static DialogResult ShowUnableToConnectToDataSource(BaseConnectionDataSource connectionDataSource, Exception ex, string message, bool offlineModeAvailable = true, bool largeMode = false)
        {
            string text = string.Format(MsgResources.UnableToConnectToX, connectionDataSource?.Name);
            string details = string.Join(Environment.NewLine, new[] { message, ex?.Message }.Where(line => !string.IsNullOrEmpty(line)));

            return offlineModeAvailable
                ? Answer(Alert(text, details + Environment.NewLine + MsgResources.GoOffline, NSAlertStyle.Warning, 0, null, UIResources.butYes, UIResources.butNo), DialogResult.Yes, DialogResult.No)
                : Answer(Alert(text, details, NSAlertStyle.Critical, 0, null, UIResources.butOK), DialogResult.OK);
        }

        public static PasswordPwnedValidationResult ShowPwndMessage(bool dontShowAlwaysIgnore)
        {
            string[] buttons = dontShowAlwaysIgnore
                ? new[] { UIResources.butChangePassword, UIResources.butIgnore }
                : new[] { UIResources.butChangePassword, UIResources.butIgnore, UIResources.butAlwaysIgnore };

            return (PasswordPwnedValidationResult)Alert(MsgResources.ThisPasswordWasFoundInABreach, null, NSAlertStyle.Warning, 0, null, buttons);
        }

        /// <summary>
        /// OK accepts the password, Edit (Retry) goes back to change it, Continue (Ignore) keeps
        /// it despite the rules; Cancel is always offered.
        /// </summary>
        public static DialogResult ShowPasswordComplexityValidation(Image largeImage, string message, string details, bool canEdit, bool canContinue, bool canOK)
        {
            var buttons = new[] { (canOK, UIResources.butOK, DialogResult.OK), (canEdit, UIResources.butEdit, DialogResult.Retry), (canContinue, UIResources.butContinue, DialogResult.Ignore), (true, UIResources.butCancel, DialogResult.Cancel) }
                .Where(button => button.Item1).ToArray();

            return buttons[Alert(message, details, NSAlertStyle.Warning, 0, null, buttons.Select(button => button.Item2).ToArray())].Item3;
        }

        #endregion

        #region Questions

        /// <summary>
        /// Yes or No, Yes being the default.
        /// </summary>
        public static bool ShowConfirmationMessage(string message)
        {
            return ShowConfirmationMessage(message, true);
        }

        /// <summary>
        /// Yes or No; true on Yes. No is the default unless defaultYesButton.
        /// </summary>
        public static bool ShowConfirmationMessage(string message, bool defaultYesButton = false, MessageBoxIcon messageBoxIcon = MessageBoxIcon.Question)
        {
            return Alert(message, null, Style(messageBoxIcon), defaultYesButton ? 0 : 1, null, UIResources.butYes, UIResources.butNo) == 0;
        }

        public static bool ShowOKCancelConfirmationMessage(string message)
        {
            return Alert(message, null, NSAlertStyle.Informational, 0, null, UIResources.butOK, UIResources.butCancel) == 0;
        }

        public static DialogResult ShowOKCancelWarningMessage(string message)
        {
            return Answer(Alert(message, null, NSAlertStyle.Warning, 0, null, UIResources.butOK, UIResources.butCancel), DialogResult.OK, DialogResult.Cancel);
        }

        /// <summary>
        /// The help address is given under the question.
        /// </summary>
        public static DialogResult ShowHelpYesNoMessage(string message, string helpUrl)
        {
            return Answer(Alert(message, helpUrl, NSAlertStyle.Informational, 0, null, UIResources.butYes, UIResources.butNo), DialogResult.Yes, DialogResult.No);
        }

        public static DialogResult ShowYesNoCancelMessage(string message)
        {
            return ShowYesNoCancelMessage(null, message, UIResources.butYes, UIResources.butNo, UIResources.butCancel);
        }

        public static DialogResult ShowYesNoCancelMessage(Image largeImage, string message, string yesText, string noText)
        {
            return ShowYesNoCancelMessage(largeImage, message, yesText, noText, UIResources.butCancel);
        }

        public static DialogResult ShowYesNoCancelMessage(Image largeImage, string message, string yesText, string noText, string cancelText)
        {
            return Answer(Alert(message, null, NSAlertStyle.Informational, 0, null, yesText, noText, cancelText), DialogResult.Yes, DialogResult.No, DialogResult.Cancel);
        }

        public static DialogResult ShowYesNoQuestionMessage(string message)
        {
            return ShowYesNoQuestionMessage(null, message, UIResources.butYes, UIResources.butNo);
        }

        public static DialogResult ShowYesNoQuestionMessage(Image largeImage, string message, string yes, string no)
        {
            return Answer(Alert(message, null, NSAlertStyle.Informational, 0, null, yes, no), DialogResult.Yes, DialogResult.No);
        }

        public static DialogResult ShowYesNoWarningMessage(string message)
        {
            return Answer(Alert(message, null, NSAlertStyle.Warning, 0, null, UIResources.butYes, UIResources.butNo), DialogResult.Yes, DialogResult.No);
        }

        public static bool PromptToContinue(ConnectionEngine engine, string details)
        {
            return Alert(MsgResources.DoYouWantToContinue, details, NSAlertStyle.Warning, 0, null, UIResources.butYes, UIResources.butNo) == 0;
        }

        #endregion

        #region Text prompts

        /// <summary>
        /// Asks for a name or other text; null on cancel. A name among existingNames is refused
        /// and asked again, unless input has ended (then null).
        /// </summary>
        public static string ShowTextFieldDialog(ConnectionEngine engine, string title, string defaultValue = null, string label = null, IWindow window = null, bool hideCancelButton = false, string[] existingNames = null)
        {
            do
            {
                NSTextField field = new NSTextField { StringValue = defaultValue ?? string.Empty };
                string[] buttons = hideCancelButton ? new[] { UIResources.butOK } : new[] { UIResources.butOK, UIResources.butCancel };
                if (Alert(title, label, NSAlertStyle.Informational, 0, window, field, buttons) != 0)
                {
                    return null;
                }

                if (existingNames == null || !existingNames.Contains(field.StringValue, StringComparer.OrdinalIgnoreCase))
                {
                    return field.StringValue;
                }

                ShowValidationMessage(string.Format(MsgResources.TheNameXIsAlreadyUsed, field.StringValue));
                defaultValue = field.StringValue;
            }
            while (!NSApplication.SharedApplication.InputEnded);

            return null;
        }

        public static string ShowVerificationCodeDialog(string svgName, string title, string message)
        {
            NSTextField field = new NSTextField();
            return Alert(title, message, NSAlertStyle.Informational, 0, null, field, UIResources.butOK, UIResources.butCancel) == 0 ? field.StringValue : null;
        }

        /// <summary>
        /// Asks for a password in a secure field; null on cancel.
        /// </summary>
        public static string ShowLoginPassword(string label, Image largeImage)
        {
            return AskSecret(label, null);
        }

        public static ISharePasswordResult ShowPrivateKeyPassphrase(ConnectionEngine engine, string parametersKeyData, string interactiveHost)
        {
            return new SharePasswordResult(AskSecret(MsgResources.EnterThePassphraseOfThePrivateKey, interactiveHost));
        }

        /// <summary>
        /// Asks for a choice in a pop-up list; the index chosen, or -1 on cancel.
        /// </summary>
        private static int ShowSelectionList(string message, string[] items)
        {
            NSPopUpButton list = new NSPopUpButton();
            list.AddItems(items);
            return Alert(message, null, NSAlertStyle.Informational, 0, null, list, UIResources.butOK, UIResources.butCancel) == 0 ? (int)list.IndexOfSelectedItem : -1;
        }

        /// <summary>
        /// The host of the service chosen; null on cancel.
        /// </summary>
        public static string SelectHubHost(ConnectionEngine engine, UserService[] userServices)
        {
            int index = ShowSelectionList(MsgResources.SelectTheHubToConnectTo, userServices.Select(service => $"{service.Name} ({service.Host})").ToArray());
            return index >= 0 ? userServices[index].Host : null;
        }

        /// <summary>
        /// The entry chosen among those given; null on cancel.
        /// </summary>
        public static Connection ShowSelectConnection(string message, Connection[] connections)
        {
            int index = ShowSelectionList(message, connections.Select(connection => connection.Name).ToArray());
            return index >= 0 ? connections[index] : null;
        }

        #endregion

        #region Temporary access

        public static GrantTemporaryAccessResult PromptGrantTemporaryAccess(ConnectionEngine engine, Connection connection)
        {
            AccessRequestEntity request = PromptTemporaryAccessRequestDialog(engine, connection, AccessRequestAction.Open);
            if (request != null)
            {
                request.Status = AccessRequestStatus.Approved;
            }

            return new GrantTemporaryAccessResult { Canceled = request == null, Request = request };
        }

        /// <summary>
        /// Asks why the access is wanted; the request for one hour, or null on cancel.
        /// </summary>
        public static AccessRequestEntity PromptTemporaryAccessRequestDialog(ConnectionEngine engine, Connection connection, AccessRequestAction action)
        {
            string reason = ShowTextFieldDialog(engine, string.Format(MsgResources.RequestTemporaryAccessToX, connection.Name), null, UIResources.lblReason);
            return reason == null ? null : new AccessRequestEntity { ConnectionID = connection.ID, Action = action, Message = reason, Status = AccessRequestStatus.Pending, ExpirationDate = DateTime.Now.AddHours(1) };
        }

        /// <summary>
        /// Answers the request with the status given and the message asked for; null on cancel.
        /// </summary>
        public static AccessRequestEntity PromptTemporaryAccessResponseDialog(ConnectionEngine engine, AccessRequestEntity request, AccessRequestStatus action)
        {
            string response = ShowTextFieldDialog(engine, string.Format(MsgResources.XTheAccessRequest, action), null, request.Message);
            if (response == null)
            {
                return null;
            }

            request.Status = action;
            request.ResponseMessage = response;
            return request;
        }

        #endregion

        #region Wait progress and view

        public static void ShowWaitProgress(string message)
        {
            ShowWaitProgress(message, 0);
        }

        /// <summary>
        /// The progress shows only once the delay (milliseconds) has passed without it being hidden.
        /// </summary>
        public static void ShowWaitProgress(string message, int delay)
        {
            waitProgressVisibleFrom = DateTime.Now.AddMilliseconds(delay);
            Console.Out.WriteLine($"... {message}");
        }

        public static void ShowWaitProgress(string message, WaitProgressMode progressMode)
        {
            ShowWaitProgress(message, 0);
        }

        public static void HideWaitProgress()
        {
            waitProgressVisibleFrom = DateTime.MaxValue;
        }

        public static void HideWaitProgress(WaitProgressMode mode)
        {
            HideWaitProgress();
        }

        public static void ShowBackgroundWaitProgress(int currentAssetCount, int assetMaximum, string format)
        {
            Console.Out.WriteLine($"... {format} ({currentAssetCount}/{assetMaximum})");
        }

        public static void HideBackgroundWaitProgress()
        {
            Console.Out.WriteLine("...");
        }

        /// <summary>
        /// Runs the action with the progress shown; OK once it is done.
        /// </summary>
        public static DialogResult ShowCancellableWaitProgress(string message, Action action, Action cancelAction)
        {
            ShowWaitProgress(message);
            try
            {
                action();
            }
            finally
            {
                HideWaitProgress();
            }

            return DialogResult.OK;
        }

        /// <summary>
        /// Shows the wait until the pre-authentication ends (its token is canceled).
        /// </summary>
        public static void ShowProxyPreAuthenticationWaitingPanel(CancellationTokenSource cancellationTokenSource, CancellationToken cancellationToken)
        {
            ShowWaitProgress(MsgResources.WaitingForTheProxyAuthentication);
            cancellationToken.Register(HideWaitProgress);
        }

        public static void Sleep(int sleepTime)
        {
            Thread.Sleep(sleepTime);
        }

        public static void RefreshView()
        {
            RefreshView(false);
        }

        /// <summary>
        /// Writes the label of the entries shown and their count; checkOnline adds whether the
        /// data source is offline.
        /// </summary>
        public static void RefreshView(bool checkOnline)
        {
            ConnectionEngine engine = EngineCurrencyManager.CurrentUIEngine;
            string offline = checkOnline && engine?.DataSource != null && !engine.DataSource.IsLogged ? " " + UIResources.lblOffline : string.Empty;
            Console.Out.WriteLine($"[{currentConnectionTreeLabel}] {engine?.Connections.Length ?? 0}{offline}");
        }

        public static void SetCurrentConnectionTreeLabel(string label, bool clearTree = false)
        {
            currentConnectionTreeLabel = label ?? string.Empty;
            if (clearTree)
            {
                Console.Out.WriteLine($"[{currentConnectionTreeLabel}]");
            }
        }

        #endregion

        #region Files and imports

        /// <summary>
        /// Asks where to save; the action gets the path, or null on cancel. Unless
        /// allowsOtherFileTypes, the first file type is added to a name that has none of them.
        /// </summary>
        public static void ShowSavePanel(string[] filter, string defaultFileName, bool allowsOtherFileTypes, bool canCreateDirectories, Action<string> action, bool asSheet)
        {
            string[] fileTypes = (filter ?? new string[0]).Select(type => type.TrimStart('*', '.')).Where(type => type.Length > 0).ToArray();
            NSSavePanel panel = new NSSavePanel { NameFieldStringValue = defaultFileName ?? string.Empty, AllowedFileTypes = fileTypes };
            string path = panel.RunModal() == NSSavePanel.OK ? panel.Filename : null;

            if (path != null && !allowsOtherFileTypes && fileTypes.Length > 0 && !fileTypes.Contains(Path.GetExtension(path).TrimStart('.'), StringComparer.OrdinalIgnoreCase))
            {
                path += "." + fileTypes[0];
            }

            action(path);
        }

        /// <summary>
        /// The folder chosen, or null on cancel.
        /// </summary>
        public static string ShowSelectFolder()
        {
            NSOpenPanel panel = new NSOpenPanel { CanChooseFiles = false, CanChooseDirectories = true };
            return panel.RunModal() == NSSavePanel.OK ? panel.Filename : null;
        }

        /// <summary>
        /// The entries of the file chosen: the program's own entry file or an RDP file imported, a
        /// file linked (ImportExportManager.ImportFiles).
        /// </summary>
        public static Connection[] ImportRDM()
        {
            NSOpenPanel panel = new NSOpenPanel { AllowedFileTypes = new[] { "rdm", "rdp", "vnc" } };
            return (panel.RunModal() == NSSavePanel.OK ? ImportExportManager.ImportFiles(new[] { panel.Filename }) : null) ?? new Connection[0];
        }

        public static Connection[] ImportGenericCSV(ConnectionEngine engine)
        {
            return ShowImportUnavailable("CSV");
        }

        public static Connection[] ImportRdcm()
        {
            return ShowImportUnavailable("RDCMan");
        }

        public static Connection[] ImportRoyalTS()
        {
            return ShowImportUnavailable("Royal TS");
        }

        public static Connection[] PromptImportWithNetworkScan(ConnectionEngine engine)
        {
            return ShowImportUnavailable(UIResources.lblNetworkScan);
        }

        /// <summary>
        /// The data sources of a data source file (the XML of the data sources) chosen.
        /// </summary>
        public static SortableBindingList<BaseConnectionDataSource> LoadRDDDatasources()
        {
            string fileName = OpenFile("rdd");
            return new SortableBindingList<BaseConnectionDataSource>(fileName == null ? new BaseConnectionDataSource[0] : SerializationManager.LoadObjectFromFile<BaseConnectionDataSource[]>(fileName));
        }

        /// <summary>
        /// Asks for the kind (those the program can set up) and name of another data source; null
        /// on cancel.
        /// </summary>
        public static BaseConnectionDataSource PromptOtherDatasourceOnboarding()
        {
            DataSourceType[] types = { DataSourceType.Xml };
            int index = ShowSelectionList(MsgResources.SelectTheKindOfDataSource, types.Select(type => type.ToString()).ToArray());
            string name = index < 0 ? null : ShowTextFieldDialog(null, MsgResources.NameTheDataSource, types[index].ToString(), UIResources.lblName);

            return name == null ? null : new BaseConnectionDataSource { Name = name, DataSourceType = types[index], FileName = Path.Combine(FileManager.ApplicationDataDirectory, name + ".xml") };
        }

        private static string OpenFile(string fileType)
        {
            NSOpenPanel panel = new NSOpenPanel { AllowedFileTypes = new[] { fileType } };
            return panel.RunModal() == NSSavePanel.OK ? panel.Filename : null;
        }

        private static Connection[] ShowImportUnavailable(string format)
        {
            ShowMessage(string.Format(MsgResources.XImportIsNotAvailableOnThisComputer, format));
            return new Connection[0];
        }

        #endregion

        #region Alerts

        private static string AskSecret(string message, string informativeText)
        {
            NSSecureTextField field = new NSSecureTextField();
            return Alert(message, informativeText, NSAlertStyle.Informational, 0, null, field, UIResources.butOK, UIResources.butCancel) == 0 ? field.StringValue : null;
        }

        private static bool ShowProblem(string message, string informativeText, NSAlertStyle style, IWindow inWindow, bool showSendToSupport)
        {
            string[] buttons = showSendToSupport ? new[] { UIResources.butOK, UIResources.butSendToSupport } : new[] { UIResources.butOK };
            return Alert(message, informativeText, style, 0, inWindow, buttons) == 1;
        }

        private static DialogResult Answer(int button, params DialogResult[] results)
        {
            return results[button];
        }

        private static NSAlertStyle Style(MessageBoxIcon icon)
        {
            switch (icon)
            {
                case MessageBoxIcon.Error:
                    return NSAlertStyle.Critical;
                case MessageBoxIcon.Warning:
                    return NSAlertStyle.Warning;
                default:
                    return NSAlertStyle.Informational;
            }
        }

        private static int Alert(string message, string informativeText, NSAlertStyle style, int defaultButton, IWindow inWindow, params string[] buttons)
        {
            return Alert(message, informativeText, style, defaultButton, inWindow, null, buttons);
        }

        /// <summary>
        /// Shows the alert and returns the index of the button chosen; the default button is taken
        /// on an empty answer or at end of input. Over a window the window's title comes first.
        /// </summary>
        private static int Alert(string message, string informativeText, NSAlertStyle style, int defaultButton, IWindow inWindow, NSView accessory, params string[] buttons)
        {
            NSAlert alert = new NSAlert
            {
                MessageText = inWindow == null ? message ?? string.Empty : $"{inWindow.Title}: {message}",
                InformativeText = informativeText ?? string.Empty,
                AlertStyle = style,
                AccessoryView = accessory
            };

            foreach (string button in buttons)
            {
                alert.AddButton(button);
            }

            alert.Buttons[0].KeyEquivalent = string.Empty;
            alert.Buttons[defaultButton].KeyEquivalent = "\r";

            MessageShown = true;
            try
            {
                return (int)(alert.RunModal() - (nint)NSAlertButtonReturn.First);
            }
            finally
            {
                MessageShown = false;
            }
        }

        #endregion
    }
}
