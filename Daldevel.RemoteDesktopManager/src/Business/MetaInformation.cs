/*
 * Carries a contact type, a connection sub-type string and a password value.
 */
namespace Daldevel.RemoteDesktopManager.Business
{
    public class MetaInformation
    {
        public ContactType ContactType { get; set; }

        public string ConnectionSubType { get; set; }

        public string Password { get; set; }
    }
}
