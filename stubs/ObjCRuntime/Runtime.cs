// Stand-in for the macOS ObjCRuntime Runtime: maps handles to the stand-in objects and sends a selector to an object.
using System.Reflection;
using Foundation;

namespace ObjCRuntime
{
    public static class Runtime
    {
        private static readonly Dictionary<IntPtr, WeakReference<NSObject>> objects = new Dictionary<IntPtr, WeakReference<NSObject>>();
        private static long lastHandle;

        internal static NativeHandle Register(NSObject value)
        {
            IntPtr handle = new IntPtr(Interlocked.Increment(ref lastHandle));
            lock (objects)
                objects[handle] = new WeakReference<NSObject>(value);

            return handle;
        }

        public static T GetNSObject<T>(NativeHandle handle) where T : NSObject
        {
            lock (objects)
                return objects.TryGetValue(handle, out WeakReference<NSObject> reference) && reference.TryGetTarget(out NSObject value) ? value as T : null;
        }

        /// <summary>Calls the method of the object that carries [Export(selector)], as the Objective-C runtime would.</summary>
        public static void SendMessage(NativeHandle target, Selector selector, params object[] arguments)
        {
            NSObject receiver = GetNSObject<NSObject>(target) ?? throw new ArgumentException("No object has this handle.", nameof(target));
            MethodInfo method = receiver.GetType()
                .GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(m => m.GetCustomAttribute<ExportAttribute>()?.Selector == selector.Name)
                ?? throw new MissingMethodException(receiver.GetType().Name, selector.Name);
            method.Invoke(receiver, arguments);
        }
    }
}
