/*
 * Plain data holder that pairs a source port with a destination and its port, with no checks on
 * either value.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class PortForward
    {
        public int SourcePort { get; set; }

        public string Destination { get; set; }

        public int DestinationPort { get; set; }
    }
}
