// Stand-in for the macOS Foundation NSData: an immutable byte buffer.
using System.Text;

namespace Foundation
{
    public class NSData : NSObject
    {
        private readonly byte[] bytes;

        private NSData(byte[] bytes)
        {
            this.bytes = bytes;
        }

        public static NSData FromArray(byte[] bytes) => new NSData((byte[])bytes.Clone());

        public static NSData FromString(string value) => new NSData(Encoding.UTF8.GetBytes(value));

        public byte[] ToArray() => (byte[])bytes.Clone();
    }
}
