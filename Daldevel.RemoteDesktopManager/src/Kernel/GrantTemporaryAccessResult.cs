using Daldevel.RemoteDesktopManager.Business.Entities;

namespace Daldevel.RemoteDesktopManager.Kernel
{
    /// <summary>
    /// The answer to the prompt that grants temporary access to an entry.
    /// </summary>
    public class GrantTemporaryAccessResult
    {
        public bool Canceled { get; set; }

        public AccessRequestEntity Request { get; set; }
    }
}
