// Stand-in for Daldevel.Utils' SystemUtils: facts about the running process.
using System.Runtime.InteropServices;

namespace Daldevel.Utils;

public static partial class SystemUtils
{
    public static bool RunningInX86 => RuntimeInformation.ProcessArchitecture == Architecture.X86;
}
