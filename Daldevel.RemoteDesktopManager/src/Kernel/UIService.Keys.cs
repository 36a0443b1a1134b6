namespace Daldevel.RemoteDesktopManager.Kernel
{
    public static partial class UIService
    {
        /// <summary>
        /// Asks for the passphrase of a key the key agent loads (its file or description); null on cancel.
        /// </summary>
        public static string ShowKeyAgentKeyPassword(string key)
        {
            return AskSecret(Properties.MsgResources.EnterThePassphraseOfThePrivateKey, key);
        }
    }
}
