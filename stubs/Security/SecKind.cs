// Stand-in for the macOS Security SecKind: the class of a keychain item (generic passwords only are kept).
namespace Security
{
    public enum SecKind
    {
        GenericPassword
    }
}
