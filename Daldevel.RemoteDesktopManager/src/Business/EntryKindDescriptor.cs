namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// The descriptor of one kind of a composite entry (a group type, a credential type, a data
    /// entry type ...), as the manager of those entries finds it: the entry's name for the kind.
    /// </summary>
    public class EntryKindDescriptor : BaseConnectionTypeDescriptor
    {
        public EntryKindDescriptor(string entryName, string kind, string subType)
        {
            Kind = kind;
            SubType = subType ?? string.Empty;
            Name = string.IsNullOrEmpty(SubType) ? $"{entryName} ({kind})" : $"{entryName} ({kind}, {SubType})";
        }

        public override string Name { get; }

        public string Kind { get; }

        public string SubType { get; }
    }
}
