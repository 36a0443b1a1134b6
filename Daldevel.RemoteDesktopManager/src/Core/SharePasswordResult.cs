namespace Daldevel.RemoteDesktopManager.Core
{
    public class SharePasswordResult : ISharePasswordResult
    {
        public SharePasswordResult(string passphrase)
        {
            Passphrase = passphrase;
        }

        /// <summary>
        /// A prompt without an answer was canceled.
        /// </summary>
        public bool Canceled => Passphrase == null;

        public string Passphrase { get; }
    }
}
