/*
 * Checks the synchronizer descriptor registry: the registered descriptors and their order, and
 * lookup either from an entry or from a type and subtype, where the subtype must match in full but
 * not in case. It also checks the type IDs built from a type and subtype, and how the
 * default-action option maps to an open mode.
 */
using Daldevel.RemoteDesktopManager;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Managers;
using Xunit;

namespace Daldevel.Tests.Sync;

public class RegistryTests
{
    [Fact]
    public void DescriptorsAreFoundByTypeAndSubtypeAndOpenAsTheOptionSays()
    {
        using var folder = new ConfigFolder();
        var engine = SyncData.OpenEngine(folder.Path);

        Assert.Equal(new[] { (SyncConnectionType.ActiveDirectory, ""), (SyncConnectionType.Credential, "Bitwarden"), (SyncConnectionType.Cloud, "EC2") },
            SyncTypeManager.Descriptors.Select(d => (d.ConnectionType, d.SubType)));

        // The document subtype says EC2 but the sync settings say Bitwarden, and lookup follows
        // the sync settings.
        var vault = new Connection { ConnectionType = ConnectionType.Synchronizer, Document = { ConnectionSubType = "EC2" } };
        vault.Sync.SyncType = SyncConnectionType.Credential;
        vault.Sync.ConnectionSubType = "Bitwarden";
        Assert.IsType<BitwardenSyncDescriptor>(SyncTypeManager.Find(vault));
        Assert.Null(SyncTypeManager.Find(new Connection { ConnectionType = ConnectionType.Group }));

        // Subtype matching ignores case but not length: "ec2" finds the EC2 descriptor, while "EC"
        // finds nothing.
        var found = SyncTypeManager.Find(engine, SyncConnectionType.Cloud, "ec2");
        Assert.IsType<EC2SyncDescriptor>(found);
        // A descriptor found through an engine keeps a reference to that engine.
        Assert.Same(engine, found.Engine);
        Assert.Null(SyncTypeManager.Find(engine, SyncConnectionType.Cloud, "EC"));

        // IDs join "Sync", the type name and the subtype, and a null subtype adds nothing.
        Assert.Equal(("SyncCredentialBitwarden", "SyncActiveDirectory"), (SyncTypeManager.GetTypeID(SyncConnectionType.Credential, "Bitwarden"), SyncTypeManager.GetTypeID(SyncConnectionType.ActiveDirectory, null)));

        Assert.Equal(OpenConnectionMode.Synchronize, SyncTypeManager.GetDefaultAction(vault));
        OptionManager.Options.DefaultSynchronizerAction = DefaultEntryAction.Properties;
        Assert.Equal(OpenConnectionMode.Edit, SyncTypeManager.GetDefaultAction(vault));
        OptionManager.Options.DefaultSynchronizerAction = DefaultEntryAction.Copy;
        Assert.Equal(OpenConnectionMode.Clone, SyncTypeManager.GetDefaultAction(vault));
        // A null entry gives Synchronize even though the option is now set to Copy.
        Assert.Equal(OpenConnectionMode.Synchronize, SyncTypeManager.GetDefaultAction(null));
    }
}
