// Stand-in for the maker's server library (Daldevel.Server): maps a gateway access scope to the token's scope.
using Daldevel.Gateway.Utils;

namespace Daldevel.Server.ApiWrapper.Models.Gateway;

public static class GatewayAccessScopeExtensions
{
    public static AccessScope ToAccessScope(this GatewayAccessScope scope)
    {
        return scope switch
        {
            GatewayAccessScope.Sessions => new AccessScope("gateway.sessions"),
            GatewayAccessScope.Diagnostics => new AccessScope("gateway.diagnostics"),
            GatewayAccessScope.Health => new AccessScope("gateway.health"),
            _ => throw new ArgumentOutOfRangeException(nameof(scope))
        };
    }
}
