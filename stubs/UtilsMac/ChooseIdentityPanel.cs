// Stand-in for Daldevel.UtilsMac's ChooseIdentityPanel: lists the identities on standard output and reads the number chosen from standard input, like the AppKit stand-in's alerts.
using AppKit;
using Foundation;
using ObjCRuntime;
using Security;

namespace Daldevel.UtilsMac
{
    public class ChooseIdentityPanel
    {
        public static ChooseIdentityPanel SharedChooseIdentityPanel { get; } = new ChooseIdentityPanel();

        public string AlternateButtonTitle { get; set; } = "Cancel";

        /// <summary>The handle of the identity last chosen; zero after a cancel.</summary>
        public IntPtr Identity { get; private set; }

        /// <summary>
        /// Asks for one of the identities (an empty answer or the end of input takes the first), then sends
        /// the selector to the delegate with the sheet's host, 1 for a choice or 0 for a cancel, and the context.
        /// </summary>
        public void BeginSheet(NSWindow docWindow, NativeHandle modalDelegate, Selector didEndSelector, IntPtr contextInfo, NSArray identities, string message)
        {
            SecIdentity[] choices = identities.ToManagedArray<SecIdentity>();
            TextWriter output = Console.Out;
            output.WriteLine();
            output.WriteLine($"[Identity] {message}");
            for (int index = 0; index < choices.Length; index++)
                output.WriteLine($"  {index + 1}. {choices[index].Certificate.Subject} ({choices[index].Certificate.Thumbprint})");

            output.WriteLine($"  0. {AlternateButtonTitle}");
            int chosen;
            while (true)
            {
                output.Write("choice> ");
                output.Flush();
                string answer = ConsoleInput.ReadLine()?.Trim();
                if (string.IsNullOrEmpty(answer))
                {
                    chosen = choices.Length > 0 ? 1 : 0;
                    break;
                }

                if (int.TryParse(answer, out chosen) && chosen >= 0 && chosen <= choices.Length)
                    break;
            }

            Identity = chosen == 0 ? IntPtr.Zero : choices[chosen - 1].Handle;
            Runtime.SendMessage(modalDelegate, didEndSelector, docWindow, chosen == 0 ? 0 : 1, contextInfo);
        }
    }
}
