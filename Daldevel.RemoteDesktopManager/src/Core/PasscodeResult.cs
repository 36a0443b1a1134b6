namespace Daldevel.RemoteDesktopManager.Core
{
    public class PasscodeResult : IPasscodeResult
    {
        public PasscodeResult(string result)
        {
            Result = result;
        }

        /// <summary>
        /// A prompt without an answer was canceled.
        /// </summary>
        public bool Canceled => Result == null;

        public string Result { get; }
    }
}
