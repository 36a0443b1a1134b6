// Stand-in for the macOS Foundation ExportAttribute: names the selector a method answers (ObjCRuntime.Runtime.SendMessage).
namespace Foundation
{
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    public sealed class ExportAttribute : Attribute
    {
        public ExportAttribute(string selector)
        {
            Selector = selector;
        }

        public string Selector { get; }
    }
}
