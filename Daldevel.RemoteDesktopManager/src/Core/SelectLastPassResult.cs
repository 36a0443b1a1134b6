namespace Daldevel.RemoteDesktopManager.Core
{
    public class SelectLastPassResult : ISelectLastPassResult
    {
        public SelectLastPassResult(string uuId)
        {
            UuId = uuId;
        }

        /// <summary>
        /// A list closed without a choice was canceled.
        /// </summary>
        public bool Canceled => UuId == null;

        public string UuId { get; }
    }
}
