// Stand-in for the maker's server library (Daldevel.Server): what a gateway access token allows.
namespace Daldevel.Server.ApiWrapper.Models.Gateway;

public enum GatewayAccessScope
{
    Sessions,
    Diagnostics,
    Health
}
