namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Whether an entry may be saved and, when not, why.
    /// </summary>
    public class CanSaveResult
    {
        public bool CanSave { get; set; }

        public string Message { get; set; }
    }
}
