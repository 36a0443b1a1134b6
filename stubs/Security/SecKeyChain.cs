// Stand-in for the macOS Security SecKeyChain: generic passwords kept by service and account in a JSON file under the config folder.
using System.Text.Json;

namespace Security
{
    /// <summary>
    /// Items are kept in a JSON file under the user's application data folder, not in the macOS
    /// keychain as the Security framework does.
    /// </summary>
    public static class SecKeyChain
    {
        private static readonly object fileLock = new object();

        /// <summary>The keychain's folder under the user's config folder; the identity folder lies in it too.</summary>
        public static string FolderPath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.DoNotVerify), "Keychain");

        private static string FilePath => Path.Combine(FolderPath, "GenericPasswords.json");

        public static SecStatusCode AddGenericPassword(string serviceName, string accountName, byte[] password)
        {
            if (serviceName == null || accountName == null || password == null)
                return SecStatusCode.Param;

            return Change(items =>
            {
                if (items.Any(item => item.Matches(serviceName, accountName)))
                    return SecStatusCode.DuplicateItem;

                items.Add(new Item { Service = serviceName, Account = accountName, Data = password });
                return SecStatusCode.Success;
            });
        }

        public static SecStatusCode FindGenericPassword(string serviceName, string accountName, out byte[] password)
        {
            lock (fileLock)
                password = Read().FirstOrDefault(item => item.Matches(serviceName, accountName))?.Data;

            return password == null ? SecStatusCode.ItemNotFound : SecStatusCode.Success;
        }

        public static SecStatusCode Remove(SecRecord query)
        {
            return Change(items => items.RemoveAll(item => item.Matches(query.Service, query.Account)) > 0 ? SecStatusCode.Success : SecStatusCode.ItemNotFound);
        }

        /// <summary>Replaces the value of the item that the query's service and account name.</summary>
        public static SecStatusCode Update(SecRecord query, SecRecord attributes)
        {
            // Only the value data is replaced; other attributes of the second record are ignored,
            // unlike the macOS keychain, which updates them too.
            return Change(items =>
            {
                Item found = items.FirstOrDefault(item => item.Matches(query.Service, query.Account));
                if (found == null)
                    return SecStatusCode.ItemNotFound;

                if (attributes.ValueData != null)
                    found.Data = attributes.ValueData.ToArray();

                return SecStatusCode.Success;
            });
        }

        private static SecStatusCode Change(Func<List<Item>, SecStatusCode> change)
        {
            lock (fileLock)
            {
                List<Item> items = Read();
                SecStatusCode code = change(items);
                if (code == SecStatusCode.Success)
                {
                    Directory.CreateDirectory(FolderPath);
                    File.WriteAllText(FilePath, JsonSerializer.Serialize(items));
                }

                return code;
            }
        }

        private static List<Item> Read()
        {
            return File.Exists(FilePath) ? JsonSerializer.Deserialize<List<Item>>(File.ReadAllText(FilePath)) : new List<Item>();
        }

        private class Item
        {
            public string Service { get; set; }

            public string Account { get; set; }

            public byte[] Data { get; set; }

            public bool Matches(string serviceName, string accountName) => Service == serviceName && Account == accountName;
        }
    }
}
