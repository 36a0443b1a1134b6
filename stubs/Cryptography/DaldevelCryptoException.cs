// Stand-in for the maker's Daldevel.Cryptography library: the exception its operations fail with.
namespace Daldevel.Cryptography;

public partial class DaldevelCryptoException : Exception
{
    public DaldevelCryptoException(string message, Exception innerException = null)
        : base(message, innerException)
    {
    }
}
