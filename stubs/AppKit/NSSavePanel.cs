// Stand-in for AppKit's NSSavePanel and NSOpenPanel: asks for a path on standard output and reads it from standard input.
namespace AppKit
{
    public class NSSavePanel
    {
        public const nint OK = 1;
        public const nint Cancel = 0;

        public string Title { get; set; } = string.Empty;

        public string Message { get; set; } = string.Empty;

        /// <summary>The proposed file name, taken on an empty answer or at end of input.</summary>
        public string NameFieldStringValue { get; set; } = string.Empty;

        public string DirectoryPath { get; set; } = string.Empty;

        public string[] AllowedFileTypes { get; set; }

        /// <summary>The chosen path once RunModal answered OK.</summary>
        public string Filename { get; protected set; }

        /// <summary>Reads a path; "-" cancels; an empty answer or end of input takes the proposed name (cancels when there is none).</summary>
        public nint RunModal()
        {
            string proposed = ProposedPath();
            Console.Out.WriteLine();
            Console.Out.WriteLine($"[{GetType().Name}] {Title} {Message}".TrimEnd());
            if (AllowedFileTypes != null && AllowedFileTypes.Length > 0)
            {
                Console.Out.WriteLine("types: " + string.Join(", ", AllowedFileTypes));
            }

            Console.Out.Write($"path [{proposed}] (- to cancel)> ");
            Console.Out.Flush();
            string answer = ConsoleInput.ReadLine()?.Trim();
            string path = string.IsNullOrEmpty(answer) ? proposed : answer == "-" ? null : answer;
            if (string.IsNullOrEmpty(path))
            {
                Filename = null;
                return Cancel;
            }

            Filename = Path.GetFullPath(Path.Combine(string.IsNullOrEmpty(DirectoryPath) ? Directory.GetCurrentDirectory() : DirectoryPath, path));
            return OK;
        }

        protected virtual string ProposedPath()
        {
            return NameFieldStringValue;
        }
    }

    public class NSOpenPanel : NSSavePanel
    {
        public bool CanChooseFiles { get; set; } = true;

        public bool CanChooseDirectories { get; set; }

        /// <summary>A folder chooser proposes its current folder.</summary>
        protected override string ProposedPath()
        {
            return CanChooseDirectories && !CanChooseFiles ? (string.IsNullOrEmpty(DirectoryPath) ? Directory.GetCurrentDirectory() : DirectoryPath) : NameFieldStringValue;
        }
    }
}
