/*
 * Forwards quick-connect requests and error-message lookups to QuickConnectManager from the
 * Services.Managers namespace. ConnectionEngine is written with its full namespace because that
 * namespace is not imported here.
 */
using Daldevel.RemoteDesktopManager.Services.Managers;

namespace Daldevel.RemoteDesktopManager.Services
{
    public class QuickConnectService : IQuickConnectService
    {
        public string ServiceName => "QuickConnectService";

        public bool QuickConnect(Daldevel.RemoteDesktopManager.Managers.ConnectionEngine engine, QuickConnectParameter parameter)
        {
            return QuickConnectManager.QuickConnect(engine, parameter);
        }

        public string ErrorCodeToLocalizedMessage(string errorCode)
        {
            return QuickConnectManager.ErrorCodeToLocalizedMessage(errorCode);
        }
    }
}
