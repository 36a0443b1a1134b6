// Stand-in for the password hub, which can't be had: one request as the loopback hub saw it.
namespace Daldevel.Hub.Loopback;

public record LoopbackHubRequest(string Path, string Authorization, string Platform, string PlatformVersion, int StatusCode);
