using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Kernel
{
    /// <summary>
    /// Says which kinds of entries this program can work with on its host, macOS.
    /// </summary>
    public static class SupportService
    {
        public static bool IsSupported(ConnectionTypeDescriptor descriptor)
        {
            return descriptor != null && descriptor.SupportMacOS;
        }
    }
}
