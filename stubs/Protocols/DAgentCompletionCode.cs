// Stand-in for Daldevel.Protocols' CompletionCode: the key agent's answer to a request.
namespace Daldevel.Protocols
{
    public enum CompletionCode
    {
        Success,
        InvalidPassword,
        NeedsPassword,
        Unsupported,
        DuplicatedKey,
        NotRunning
    }
}
