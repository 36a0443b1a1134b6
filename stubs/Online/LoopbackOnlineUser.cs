// Stand-in for an account of the online service (see LoopbackOnlineService): its credentials, state and drive data sources.
namespace Daldevel.Online.Loopback;

public sealed class LoopbackOnlineUser
{
    public string UserName { get; init; }

    public string Password { get; init; }

    /// <summary>When set, a login must also carry this application password.</summary>
    public string ApplicationPassword { get; init; }

    public OnlineUserState State { get; set; }

    /// <summary>The names of the data sources the user keeps on the online drive.</summary>
    public List<string> DriveDataSources { get; } = new();
}
