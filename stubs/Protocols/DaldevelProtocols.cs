// Stand-in for Daldevel.Protocols' settings: where the known SSL server certificates are kept, and the kind of key agent.
namespace Daldevel.Protocols
{
    public static class DaldevelProtocols
    {
        public static string SslCertificateKnownHostsPath { get; set; }

        /// <summary>The kind of key agent DAgent is (the stand-in always runs its own).</summary>
        public static SshAgentType SshAgentType { get; set; }
    }
}
