// Stand-in for Daldevel.Compression's ZipHelper: the hooks the program sets for archive errors and archive passwords.
namespace Daldevel.Compression
{
    public static class ZipHelper
    {
        // Raised by the library's archive functions, which nothing in this tree calls yet.
#pragma warning disable CS0067
        /// <summary>Raised with an error met while reading or writing an archive.</summary>
        public static event Action<Exception> OnLogException;

        /// <summary>Asked for the password of a protected archive; null cancels.</summary>
        public static event Func<string> OnPromptForPassword;
#pragma warning restore CS0067
    }
}
