// Stand-in for the VPN applications (OpenVPN, WireGuard, IPsec clients), which can't be had here: keeps which VPNs are up.
namespace Vpn;

public static class VpnClient
{
    private static readonly HashSet<string> connected = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

    public static bool IsConnected(string host)
    {
        lock (connected)
        {
            return connected.Contains(host);
        }
    }

    public static void Connect(string application, string host)
    {
        lock (connected)
        {
            connected.Add(host);
        }
    }

    public static void Disconnect(string host)
    {
        lock (connected)
        {
            connected.Remove(host);
        }
    }
}
