// Stand-in for the macOS event queue: the lines of standard input, read in the background, for the AppKit stand-in's alerts, panels and run loop.
using System.Threading;

namespace AppKit
{
    internal sealed class ConsoleInput
    {
        private static readonly object sourceLock = new object();
        private static ConsoleInput current;

        private readonly Queue<string> lines = new Queue<string>();
        private readonly TextReader reader;
        private bool ended;

        private ConsoleInput(TextReader reader)
        {
            this.reader = reader;
            new Thread(ReadAll) { IsBackground = true, Name = "Console input" }.Start();
        }

        /// <summary>The input that reads the current standard input (a new one after Console.SetIn).</summary>
        private static ConsoleInput Current
        {
            get
            {
                lock (sourceLock)
                {
                    TextReader reader = Console.In;
                    if (current == null || current.reader != reader)
                    {
                        current = new ConsoleInput(reader);
                    }

                    return current;
                }
            }
        }

        /// <summary>The next line of input; null at end of input.</summary>
        public static string ReadLine()
        {
            ConsoleInput input = Current;
            lock (input.lines)
            {
                while (input.lines.Count == 0 && !input.ended)
                {
                    Monitor.Wait(input.lines);
                }

                return input.lines.Count > 0 ? input.lines.Dequeue() : null;
            }
        }

        /// <summary>Waits up to the timeout for input to arrive or end; true once input has ended.</summary>
        public static bool WaitForEnd(TimeSpan timeout)
        {
            ConsoleInput input = Current;
            lock (input.lines)
            {
                if (!input.ended)
                {
                    Monitor.Wait(input.lines, timeout);
                }

                return input.ended;
            }
        }

        /// <summary>True once input has ended and each of its lines has been read.</summary>
        public static bool HasEnded()
        {
            ConsoleInput input = Current;
            lock (input.lines)
            {
                return input.ended && input.lines.Count == 0;
            }
        }

        private void ReadAll()
        {
            string line;
            do
            {
                try
                {
                    line = reader.ReadLine();
                }
                catch (IOException)
                {
                    line = null;
                }

                lock (lines)
                {
                    if (line == null)
                    {
                        ended = true;
                    }
                    else
                    {
                        lines.Enqueue(line);
                    }

                    Monitor.PulseAll(lines);
                }
            }
            while (line != null);
        }
    }
}
