// Stand-in for Daldevel.Protocols' DAgent.Key: a key held by the key agent, with the file it came from.
using System.Security.Cryptography;
using Renci.SshNet;
using Renci.SshNet.Security;

namespace Daldevel.Protocols
{
    public static partial class DAgent
    {
        public sealed class Key
        {
            internal Key(PrivateKeyFile file, string path, string name)
            {
                Algorithms = file.HostKeyAlgorithms.OfType<KeyHostAlgorithm>().ToArray();
                PublicKeyBlob = Algorithms[0].Data;
                Type = Algorithms[0].Name;
                Path = path;
                Comment = string.IsNullOrEmpty(file.Key.Comment) ? name ?? path : file.Key.Comment;
                Fingerprint = "SHA256:" + Convert.ToBase64String(SHA256.HashData(PublicKeyBlob)).TrimEnd('=');
            }

            /// <summary>The file the key was loaded from; null for a key given as text.</summary>
            public string Path { get; }

            public string Comment { get; }

            /// <summary>The key type, as in an OpenSSH public key line (ssh-ed25519, ssh-rsa...).</summary>
            public string Type { get; }

            public string Fingerprint { get; }

            internal byte[] PublicKeyBlob { get; }

            /// <summary>The signature algorithms of the key, the one named by Type first.</summary>
            internal KeyHostAlgorithm[] Algorithms { get; }

            public override string ToString() => $"{Type} {Fingerprint} {Comment}";
        }
    }
}
