// Stand-in for the password-manager client library (PasswordManagerAccess.Common): its errors, the one-time passcode answer, and the local vault files that stand for the servers' answers.
using Newtonsoft.Json;

namespace PasswordManagerAccess.Common
{
    public class BaseException : Exception
    {
        public BaseException(string message) : base(message)
        {
        }
    }

    /// <summary>The user name or password (or token) is wrong.</summary>
    public class BadCredentialsException : BaseException
    {
        public BadCredentialsException(string message) : base(message)
        {
        }
    }

    /// <summary>The second factor was answered wrongly or declined.</summary>
    public class BadMultiFactorException : BaseException
    {
        public BadMultiFactorException(string message) : base(message)
        {
        }
    }

    /// <summary>The user canceled the second factor.</summary>
    public class CanceledMultiFactorException : BaseException
    {
        public CanceledMultiFactorException(string message) : base(message)
        {
        }
    }

    /// <summary>The answer to a one-time passcode prompt; Cancel carries no passcode.</summary>
    public class OtpResult
    {
        public static readonly OtpResult Cancel = new OtpResult(null, false);

        public OtpResult(string passcode, bool rememberMe)
        {
            Passcode = passcode;
            RememberMe = rememberMe;
        }

        public string Passcode { get; }

        public bool RememberMe { get; }
    }

    /// <summary>
    /// The vault files (JSON) that stand for what a password manager's server holds, under
    /// PasswordManagerAccess/&lt;service&gt; in the user's config folder unless a folder is given.
    /// </summary>
    internal static class VaultFile
    {
        public static string PathOf(string folder, string service, string name)
        {
            folder ??= Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.DoNotVerify), "PasswordManagerAccess", service);
            return Path.Combine(folder, name.ToLowerInvariant() + ".json");
        }

        /// <summary>The file's content; null when there is no such file.</summary>
        public static T Load<T>(string path) where T : class
        {
            return File.Exists(path) ? JsonConvert.DeserializeObject<T>(File.ReadAllText(path)) : null;
        }

        public static void Save(string path, object content)
        {
            File.WriteAllText(path, JsonConvert.SerializeObject(content, Formatting.Indented));
        }

        /// <summary>Checks a passcode answer against the one the file expects.</summary>
        public static void CheckPasscode(string expected, string passcode)
        {
            if (passcode == null)
            {
                throw new CanceledMultiFactorException("Second factor step is canceled by the user");
            }

            if (passcode.Trim() != expected)
            {
                throw new BadMultiFactorException("Second factor code is incorrect");
            }
        }
    }
}
