/*
 * A kind that runs locally, without a host.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class CommandLineConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.CommandLine;

        public override string Name => "Command line";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Other;

        /// <summary>
        /// With no host, the kind keeps no credentials, cannot be pinged, and ignores SetHost.
        /// </summary>
        public override bool HasHost => false;
    }
}
