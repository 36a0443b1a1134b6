// Stand-in for the macOS ObjCRuntime NativeHandle: the handle of a managed stand-in object (Runtime keeps the table).
namespace ObjCRuntime
{
    public readonly record struct NativeHandle(IntPtr Handle)
    {
        public static implicit operator IntPtr(NativeHandle value) => value.Handle;

        public static implicit operator NativeHandle(IntPtr value) => new NativeHandle(value);
    }
}
