// Stand-in for the maker's gateway library (Daldevel.Gateway): a signed token.
namespace Daldevel.Gateway.Utils;

public record TokenResult(string Token);
