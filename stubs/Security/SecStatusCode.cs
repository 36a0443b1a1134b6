// Stand-in for the macOS Security SecStatusCode: the result codes of the keychain stand-in, with the host's values.
namespace Security
{
    public enum SecStatusCode
    {
        Success = 0,
        Param = -50,
        DuplicateItem = -25299,
        ItemNotFound = -25300
    }
}
