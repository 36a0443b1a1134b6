/*
 * Carries a gateway's id, metadata and settings. The constructor that takes a client gateway fills
 * Id, Metadata and the audit setting, but leaves the Gateway property, PrivateKey and PublicKey
 * for callers to assign.
 */
using Daldevel.Hub.Clients;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.Server.ApiWrapper.Models.Gateway;
using System;
using Gateway = Daldevel.Hub.Clients.Gateway;

namespace Daldevel.Hub.Core;

public class HubDecryptedGateway
{
    public HubDecryptedGateway() { }

    public HubDecryptedGateway(Clients.Gateway gateway)
    {
        // A new settings object is created so that Audit has somewhere to go; the parameterless
        // constructor leaves Settings null.
        this.Settings = new HubDecryptedGatewaySettings();
        this.Settings.Audit = gateway.Audit;
        this.Id = gateway.Id;
        this.Metadata = gateway.Metadata;
    }

    public DaldevelGateway Gateway { get; set; }
    public HubDecryptedGatewaySettings Settings { get; set; }

    public Guid Id { get; set; }

    public GatewayMetadata Metadata { get; set; }
}

public class HubDecryptedGatewaySettings
{
    public Audit Audit { get; set; }
    public string PrivateKey { get; set; }
    public string PublicKey { get; set; }
}
