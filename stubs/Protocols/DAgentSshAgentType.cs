// Stand-in for Daldevel.Protocols' SshAgentType: the kind of key agent (the stand-in agent always runs in-process).
namespace Daldevel.Protocols
{
    public enum SshAgentType
    {
        Internal,
        System
    }
}
