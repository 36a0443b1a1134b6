// Stand-in for the maker's gateway client library (Daldevel.Gateway): how a client reaches a gateway.
using System.Net.Security;

namespace Daldevel.Gateway.Client.Client;

public class Configuration
{
    public string AccessToken { get; set; }

    public string BasePath { get; set; }

    public RemoteCertificateValidationCallback RemoteCertificateValidationCallback { get; set; }
}
