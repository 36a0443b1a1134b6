using Daldevel.Protocols;

namespace Daldevel.RemoteDesktopManager.Converters
{
    /// <summary>
    /// Turns plain text into the secret form the key agent takes.
    /// </summary>
    public static class SecretStringUtils
    {
        public static SecretString FromString(string value)
        {
            return value == null ? null : new SecretString(value);
        }
    }
}
