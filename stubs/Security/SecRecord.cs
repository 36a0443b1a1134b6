// Stand-in for the macOS Security SecRecord: a keychain query or item (service, account, value).
using Foundation;

namespace Security
{
    public class SecRecord
    {
        public SecRecord(SecKind kind)
        {
            Kind = kind;
        }

        public SecKind Kind { get; }

        public string Service { get; set; }

        public string Account { get; set; }

        public NSData ValueData { get; set; }
    }
}
