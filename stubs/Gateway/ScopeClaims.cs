// Stand-in for the maker's gateway library (Daldevel.Gateway): the claims of a gateway scope token.
namespace Daldevel.Gateway.Utils;

public record ScopeClaims(Guid GatewayId, AccessScope Scope);
