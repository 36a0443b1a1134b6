using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using Daldevel.Rdp.Native;

namespace Daldevel.Tests.Rdp;

/// <summary>
/// A TCP listener on 127.0.0.1 that stands in for the RDP server the engine stand-in connects to.
/// </summary>
public sealed class LoopbackServer : IDisposable
{
    private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);

    public LoopbackServer()
    {
        listener.Start();
    }

    public uint Port => (uint)((IPEndPoint)listener.LocalEndpoint).Port;

    public TcpClient Accept() => listener.AcceptTcpClient();

    /// <summary>
    /// A loopback port nothing listens on.
    /// </summary>
    public static uint ClosedPort()
    {
        using var server = new LoopbackServer();
        return server.Port;
    }

    public void Dispose() => listener.Stop();
}

/// <summary>
/// Collects the engine's log messages at or above a level while it lives.
/// </summary>
public sealed class EngineLog : IDisposable
{
    private readonly NativeRdp.LogCallback callback;

    public EngineLog(int level)
    {
        callback = (logLevel, tag, message) => Messages.Enqueue($"{logLevel} {tag.FromCString()} {message.FromCString()}");
        NativeRdp.ConfigureLogCallback(level, callback);
    }

    public ConcurrentQueue<string> Messages { get; } = new ConcurrentQueue<string>();

    public bool Contains(string text) => Messages.Any(message => message.Contains(text));

    public void Dispose() => NativeRdp.ConfigureLogCallback(NativeRdp.WLOG_OFF, null);
}

internal static class Sessions
{
    /// <summary>
    /// A session set up for the loopback server with credentials and an accepted certificate.
    /// </summary>
    public static NativeRdp Create(uint port)
    {
        Xunit.Assert.True(NativeRdp.TryCreate(out var rdp));
        rdp.SetConnectionInfo("127.0.0.1", "alice", "secret", "", 32, port, 0);
        rdp.OnVerifyCertificate += (host, p, commonName, subject, issuer, fingerprint, flags) => true;
        return rdp;
    }

    /// <summary>
    /// Runs the event loop until the condition holds or a few seconds pass.
    /// </summary>
    public static bool Pump(NativeRdp rdp, Func<bool> condition)
    {
        var deadline = DateTime.UtcNow.AddSeconds(5);
        while (!condition() && DateTime.UtcNow < deadline)
        {
            rdp.WaitForSingleObject();
            rdp.CheckEventHandles(IntPtr.Zero);
        }

        return condition();
    }
}
