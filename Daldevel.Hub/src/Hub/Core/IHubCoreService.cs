/*
 * Supplies the browser used for interactive login through the OIDC client.
 */
using IdentityModel.OidcClient.Browser;

namespace Hub.Core;

public interface IHubCoreService
{
    IBrowser GetBrowser();
}
