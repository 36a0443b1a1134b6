/*
 * Declares quick connect as a service, with the QuickConnect and ErrorCodeToLocalizedMessage
 * signatures that QuickConnectManager's static methods have.
 */
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Services.Managers;

namespace Daldevel.RemoteDesktopManager.Services
{
    public interface IQuickConnectService
    {
        string ServiceName { get; }
        bool QuickConnect(ConnectionEngine engine, QuickConnectParameter parameter);
        string ErrorCodeToLocalizedMessage(string errorCode);
    }
}
