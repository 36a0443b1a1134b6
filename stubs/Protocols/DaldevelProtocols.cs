// Stand-in for Daldevel.Protocols' settings: where the known SSL server certificates are kept.
namespace Daldevel.Protocols
{
    public static class DaldevelProtocols
    {
        public static string SslCertificateKnownHostsPath { get; set; }
    }
}
