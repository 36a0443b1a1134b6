// Stand-in for Daldevel.RemoteManagement's dispatcher set-up; the remote commands themselves are not rebuilt.
namespace Daldevel.RemoteManagement
{
    public static class RemoteCommandDispatcherInitializer
    {
        public static bool IsInitialized { get; private set; }

        public static void Initialize()
        {
            IsInitialized = true;
        }
    }
}
