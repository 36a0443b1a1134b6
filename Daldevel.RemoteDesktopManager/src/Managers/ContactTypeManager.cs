/*
 * Describes contact entries and reads their password: a contact counts as supported only when its
 * contact type is a defined enum value, and its password comes from the entry's meta information.
 */
using System;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static class ContactTypeManager
    {
        private const string EntryName = "Contact";

        public static bool IsSupported(MetaInformation metaInformation)
        {
            return metaInformation != null && Enum.IsDefined(metaInformation.ContactType);
        }

        public static EntryKindDescriptor Find(ContactType contactType, string connectionSubType)
        {
            return Enum.IsDefined(contactType) ? new EntryKindDescriptor(EntryName, contactType.ToString(), connectionSubType) : null;
        }

        public static string GetHostPassword(Connection connection)
        {
            // A missing password gives an empty string, so callers never get null.
            return connection.MetaInformation.Password ?? string.Empty;
        }
    }
}
