using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;

namespace Daldevel.RemoteDesktopManager.Services
{
    /// <summary>
    /// PM Pro: the account and password of a credential entry, and the API tokens kept on this
    /// computer.
    /// </summary>
    public interface IPMProService
    {
        string ServiceName { get; }

        string GetAccountName(CredentialsConnection connection);

        PMProToken[] GetAllLocalTokens(ConnectionEngine engine);

        string GetPassword(CredentialsConnection connection);

        string ResolveLocalToken(ConnectionEngine engine, string storedToken);
    }
}
