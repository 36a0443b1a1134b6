// Stand-in for the macOS Foundation NSObject: a managed object with a handle that ObjCRuntime.Runtime resolves.
using ObjCRuntime;

namespace Foundation
{
    public class NSObject
    {
        public NSObject()
        {
            Handle = Runtime.Register(this);
        }

        public NativeHandle Handle { get; }
    }
}
