// Stand-in for the macOS Foundation NSObject: a managed object whose handle, once handed out, ObjCRuntime.Runtime resolves.
using ObjCRuntime;

namespace Foundation
{
    public class NSObject
    {
        private NativeHandle? handle;

        /// <summary>Handing out the handle keeps the object alive, as native code holding it would.</summary>
        public NativeHandle Handle => handle ??= Runtime.Register(this);
    }
}
