using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Kernel
{
    /// <summary>
    /// A session shown inside the program's window.
    /// </summary>
    public class EmbeddedView
    {
        public Connection Connection { get; set; }

        public bool IsRDP { get; set; }

        public bool Connected { get; set; }
    }
}
