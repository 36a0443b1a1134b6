// Stand-in for the macOS accessibility trust list (System Settings, Privacy, Accessibility): the programs trusted are the lines of a file under the user's config folder; the framework path is resolved to libApplicationServices.so.
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Loader;

namespace ApplicationServices
{
    public static class AccessibilityTrust
    {
        private const string FrameworkPath = "/System/Library/Frameworks/ApplicationServices.framework/ApplicationServices";

        private delegate int TrustQuery();

        private static readonly TrustQuery query = () => IsTrusted(Process.GetCurrentProcess().ProcessName) ? 1 : 0;

        [DllImport("libApplicationServices")]
        private static extern void ApplicationServicesStandInSetTrustQuery(IntPtr query);

        /// <summary>The file listing the trusted programs, one process name a line.</summary>
        public static string TrustFileName => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.DoNotVerify), "ApplicationServices", "AccessibilityTrusted");

        public static bool IsTrusted(string processName)
        {
            return File.Exists(TrustFileName) && File.ReadAllLines(TrustFileName).Any(line => line.Trim() == processName);
        }

        [ModuleInitializer]
        internal static void Register()
        {
            AssemblyLoadContext.Default.ResolvingUnmanagedDll += Resolve;
        }

        private static IntPtr Resolve(Assembly assembly, string libraryName)
        {
            if (libraryName != FrameworkPath)
            {
                return IntPtr.Zero;
            }

            IntPtr library = NativeLibrary.Load("libApplicationServices", typeof(AccessibilityTrust).Assembly, DllImportSearchPath.AssemblyDirectory);
            ApplicationServicesStandInSetTrustQuery(Marshal.GetFunctionPointerForDelegate(query));
            return library;
        }
    }
}
