// Stand-in for the macOS ObjCRuntime Selector: a message name, matched against Foundation.ExportAttribute by Runtime.
namespace ObjCRuntime
{
    public class Selector
    {
        public Selector(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
