// Stand-in for AppKit's views and controls used by alerts: NSView, NSButton, NSTextField, NSSecureTextField and NSPopUpButton (nothing is drawn).
namespace AppKit
{
    public class NSView
    {
    }

    public class NSButton : NSView
    {
        public string Title { get; set; }

        /// <summary>"\r" marks the default button, the one taken on an empty answer or at end of input.</summary>
        public string KeyEquivalent { get; set; } = string.Empty;

        public nint Tag { get; set; }
    }

    public class NSTextField : NSView
    {
        public string StringValue { get; set; } = string.Empty;
    }

    public class NSSecureTextField : NSTextField
    {
    }

    public class NSPopUpButton : NSView
    {
        private readonly List<string> items = new List<string>();

        public string[] ItemTitles => items.ToArray();

        public nint IndexOfSelectedItem { get; private set; } = -1;

        public void AddItems(string[] titles)
        {
            items.AddRange(titles);
            if (IndexOfSelectedItem < 0 && items.Count > 0)
            {
                IndexOfSelectedItem = 0;
            }
        }

        public void SelectItem(nint index)
        {
            IndexOfSelectedItem = index >= 0 && index < items.Count ? index : -1;
        }
    }
}
