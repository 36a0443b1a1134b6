/*
 * Pairs an entry with its metadata and, optionally, its connection. Metadata is taken from the
 * entry only when a constructor runs, so assigning Entry later does not update Metadata.
 */
using Daldevel.Hub.Clients;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.Hub.Core
{
    public class HubDecryptedEntry
    {
        public HubDecryptedEntry()
        {

        }

        /// <summary>
        /// With this constructor, Connection stays null.
        /// </summary>
        public HubDecryptedEntry(Entry entry)
        {
            Entry = entry;
            Metadata = entry.Metadata;
        }

        public HubDecryptedEntry(Entry entry, Connection connection)
        {
            Entry = entry;
            Connection = connection;
            Metadata = entry.Metadata;
        }

        public Entry Entry { get; set; }
        public EntryMetadata Metadata { get; set; }
        public Connection Connection { get; set; }
    }
}
