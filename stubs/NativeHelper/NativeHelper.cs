// Stand-in for the maker's native helper library (Daldevel.NativeHelper): the local port check, done by binding the port.
using System.Net;
using System.Net.Sockets;

namespace Daldevel.NativeHelper
{
    public static class NativeHelper
    {
        /// <summary>
        /// True when the port can be bound on every address of the host, false when one of them
        /// is taken. Addresses this machine doesn't have (no IPv6, say) are skipped.
        /// </summary>
        public static bool IsPortAvailable(int port, string host)
        {
            foreach (var address in Dns.GetHostAddresses(host))
            {
                var listener = new TcpListener(address, port);
                try
                {
                    listener.Start();
                }
                catch (SocketException ex) when (ex.SocketErrorCode == SocketError.AddressAlreadyInUse || ex.SocketErrorCode == SocketError.AccessDenied)
                {
                    return false;
                }
                catch (SocketException)
                {
                    continue;
                }
                finally
                {
                    listener.Stop();
                }
            }

            return true;
        }
    }
}
