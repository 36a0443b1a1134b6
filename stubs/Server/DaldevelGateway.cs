// Stand-in for the maker's server library (Daldevel.Server): the gateway model a hub stores.
namespace Daldevel.Server.ApiWrapper.Models.Gateway;

public class DaldevelGateway
{
    public string CertificateThumbprint { get; set; }

    public string Host { get; set; }

    public Guid ID { get; set; }

    public string Name { get; set; }

    public string PublicKeyId { get; set; }
}
