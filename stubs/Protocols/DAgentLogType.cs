// Stand-in for Daldevel.Protocols' LogType: what the key agent reports through DAgent.Log.
namespace Daldevel.Protocols
{
    public enum LogType
    {
        KeyUsed,
        Error
    }
}
