// Stand-in for Daldevel.Protocols' key agent log delegate (DAgent.Log).
namespace Daldevel.Protocols
{
    public delegate void DAgentLogHandler(object sender, LogType type, string message);
}
