// Stand-in for the maker's gateway library (Daldevel.Gateway): the scope a gateway token grants.
namespace Daldevel.Gateway.Utils;

public readonly record struct AccessScope(string Name);
