namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The kind of an add-on's sessions: type AddOn, the add-on's ID as subtype.
    /// </summary>
    public class AddOnConnectionTypeDescriptor : ConnectionTypeDescriptor
    {
        public AddOnConnectionTypeDescriptor(ISessionAddOn sessionAddOn)
        {
            SessionAddOn = sessionAddOn;
        }

        public ISessionAddOn SessionAddOn { get; }

        /// <summary>
        /// False for a kind that the program registers itself rather than an installed add-on.
        /// </summary>
        public bool IsAddOn { get; set; }

        public override ConnectionType ConnectionType => ConnectionType.AddOn;

        public override string ConnectionSubType => SessionAddOn.AddOnID.ToString();

        public override string Name => SessionAddOn.Name;

        public override int DefaultPort => SessionAddOn.DefaultPort;

        public override bool SupportEmbedded => SessionAddOn.SupportEmbedded;
    }
}
