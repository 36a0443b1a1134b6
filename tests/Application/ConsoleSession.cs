namespace Daldevel.Tests.Application;

/// <summary>
/// Feeds the answers to standard input and collects standard output; dispose restores both.
/// </summary>
public sealed class ConsoleSession : IDisposable
{
    private readonly TextReader previousIn = Console.In;
    private readonly TextWriter previousOut = Console.Out;
    private readonly StringWriter output = new StringWriter();

    public ConsoleSession(params string[] answers)
    {
        Console.SetIn(new StringReader(string.Join("\n", answers) + (answers.Length > 0 ? "\n" : string.Empty)));
        Console.SetOut(output);
    }

    public string Output => output.ToString();

    public void Dispose()
    {
        Console.SetIn(previousIn);
        Console.SetOut(previousOut);
    }
}
