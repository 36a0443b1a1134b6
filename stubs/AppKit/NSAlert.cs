// Stand-in for AppKit's NSAlert: writes the alert to standard output and reads the answer (a button number or title, the accessory's text or choice) from standard input.
namespace AppKit
{
    public enum NSAlertStyle
    {
        Warning = 0,
        Informational = 1,
        Critical = 2
    }

    public enum NSAlertButtonReturn
    {
        First = 1000,
        Second = 1001,
        Third = 1002
    }

    public class NSAlert
    {
        private readonly List<NSButton> buttons = new List<NSButton>();

        public string MessageText { get; set; } = string.Empty;

        public string InformativeText { get; set; } = string.Empty;

        public NSAlertStyle AlertStyle { get; set; } = NSAlertStyle.Warning;

        /// <summary>A text field, secure field or pop-up list whose value is asked before the buttons.</summary>
        public NSView AccessoryView { get; set; }

        public NSButton[] Buttons => buttons.ToArray();

        /// <summary>Buttons answer First, Second, Third... in the order added; the first one is the default.</summary>
        public NSButton AddButton(string title)
        {
            NSButton button = new NSButton { Title = title, Tag = (nint)NSAlertButtonReturn.First + buttons.Count };
            if (buttons.Count == 0)
            {
                // Only the first button gets a key equivalent here; AppKit also gives a button
                // titled Cancel the Escape key and one titled Don't Save Command-D.
                button.KeyEquivalent = "\r";
            }

            buttons.Add(button);
            return button;
        }

        /// <summary>Returns the Tag of the button chosen; at end of input the default button's.</summary>
        public nint RunModal()
        {
            if (buttons.Count == 0)
            {
                AddButton("OK");
            }

            TextWriter output = Console.Out;
            output.WriteLine();
            output.WriteLine($"[{AlertStyle}] {MessageText}");
            if (!string.IsNullOrEmpty(InformativeText))
            {
                output.WriteLine(InformativeText);
            }

            NSButton defaultButton = buttons.FirstOrDefault(button => button.KeyEquivalent == "\r") ?? buttons[0];

            // At end of input this stub returns the default button, where AppKit waits for the
            // user in a modal window.
            if (!AskAccessory(output))
            {
                return defaultButton.Tag;
            }

            for (int index = 0; index < buttons.Count; index++)
            {
                output.Write($"  {index + 1}) {buttons[index].Title}{(buttons[index] == defaultButton ? " (default)" : string.Empty)}");
            }

            output.WriteLine();
            while (true)
            {
                output.Write("> ");
                output.Flush();
                // Unlike AppKit's window, answers come from standard input: an empty line or end
                // of input picks the default button, and an answer matching no button asks again.
                string answer = ConsoleInput.ReadLine()?.Trim();
                if (answer == null)
                {
                    output.WriteLine();
                }

                if (string.IsNullOrEmpty(answer))
                {
                    return defaultButton.Tag;
                }

                NSButton chosen = int.TryParse(answer, out int number) && number >= 1 && number <= buttons.Count
                    ? buttons[number - 1]
                    : buttons.FirstOrDefault(button => string.Equals(button.Title, answer, StringComparison.OrdinalIgnoreCase));
                if (chosen != null)
                {
                    return chosen.Tag;
                }
            }
        }

        /// <summary>Reads the accessory's value; false at end of input.</summary>
        private bool AskAccessory(TextWriter output)
        {
            switch (AccessoryView)
            {
                case NSPopUpButton popUp:
                    string[] items = popUp.ItemTitles;
                    for (int index = 0; index < items.Length; index++)
                    {
                        output.WriteLine($"  {index + 1}. {items[index]}");
                    }

                    output.Write("choice> ");
                    output.Flush();
                    string choice = ConsoleInput.ReadLine()?.Trim();
                    if (choice == null)
                    {
                        return false;
                    }

                    if (int.TryParse(choice, out int number))
                    {
                        popUp.SelectItem(number - 1);
                    }
                    else if (choice.Length > 0)
                    {
                        popUp.SelectItem(Array.FindIndex(items, item => string.Equals(item, choice, StringComparison.OrdinalIgnoreCase)));
                    }

                    return true;
                case NSTextField field:
                    output.Write(field is NSSecureTextField ? "secret> " : $"text [{field.StringValue}]> ");
                    output.Flush();
                    string text = ConsoleInput.ReadLine();
                    if (text == null)
                    {
                        return false;
                    }

                    field.StringValue = text.Length == 0 && field is not NSSecureTextField ? field.StringValue : text;
                    return true;
                default:
                    return true;
            }
        }
    }
}
