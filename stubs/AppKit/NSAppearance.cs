// Stand-in for AppKit's NSAppearance: a named appearance (nothing is drawn).
namespace AppKit
{
    public class NSAppearance
    {
        public const string NameAqua = "NSAppearanceNameAqua";
        public const string NameDarkAqua = "NSAppearanceNameDarkAqua";

        private NSAppearance(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public static NSAppearance GetAppearance(string name)
        {
            // Vibrant names give null here, unlike in AppKit.
            return name == NameAqua || name == NameDarkAqua ? new NSAppearance(name) : null;
        }
    }
}
