// Stand-in for the maker's 1Password library (OnePasswordManagement): one item of a keychain.
namespace OnePasswordManagement
{
    public class KeychainItem
    {
        public string Uuid { get; set; }

        public string Title { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public string Url { get; set; }

        public string Notes { get; set; }
    }
}
