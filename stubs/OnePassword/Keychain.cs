// Stand-in for the maker's 1Password library (OnePasswordManagement): a keychain of items, opened from a 1Password vault or from a local keychain file (JSON) with its master password.
using Newtonsoft.Json;

namespace OnePasswordManagement
{
    public class Keychain
    {
        public Keychain(string name, KeychainItem[] items)
        {
            Name = name;
            Items = items;
        }

        public string Name { get; }

        public KeychainItem[] Items { get; }

        /// <summary>
        /// Opens the local keychain file at path; a wrong master password fails with
        /// UnauthorizedAccessException, a missing file with FileNotFoundException.
        /// </summary>
        public static Keychain Open(string path, string masterPassword)
        {
            KeychainFile file = JsonConvert.DeserializeObject<KeychainFile>(File.ReadAllText(path));
            if (file.MasterPassword != masterPassword)
            {
                throw new UnauthorizedAccessException("The master password is incorrect.");
            }

            return new Keychain(Path.GetFileNameWithoutExtension(path), file.Items.ToArray());
        }

        private class KeychainFile
        {
            public string MasterPassword { get; set; }

            public List<KeychainItem> Items { get; set; } = new List<KeychainItem>();
        }
    }
}
