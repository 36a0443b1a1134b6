// Stand-in for the macOS Foundation NSArray: an immutable list of stand-in objects.
using ObjCRuntime;

namespace Foundation
{
    public class NSArray : NSObject
    {
        private readonly NSObject[] items;

        public NSArray(IEnumerable<NSObject> items)
        {
            this.items = items.ToArray();
        }

        public static NSArray FromIntPtrs(NativeHandle[] handles) => new NSArray(handles.Select(Runtime.GetNSObject<NSObject>));

        public T[] ToManagedArray<T>() where T : NSObject => items.OfType<T>().ToArray();
    }
}
