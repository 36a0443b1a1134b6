using System.Linq;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Core;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Properties;
using PasswordManagerAccess.LastPass;

namespace Daldevel.RemoteDesktopManager.Kernel
{
    public static partial class UIService
    {
        /// <summary>
        /// The accounts of the open LastPass vault; the ID of the one chosen, none on cancel.
        /// </summary>
        public static ISelectLastPassResult ShowSelectLastPassEntry(ConnectionEngine engine, CredentialsConnection credentialConnection)
        {
            Account[] accounts = LastPassManager.AccountList().ToArray();
            int index = ShowSelectionList(MsgResources.SelectALastPassAccount, accounts.Select(a => $"{a.Name} ({a.Username})").ToArray());
            return new SelectLastPassResult(index >= 0 ? accounts[index].Id : null);
        }
    }
}
