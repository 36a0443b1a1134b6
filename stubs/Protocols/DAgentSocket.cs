// Stand-in for Daldevel.Protocols' DAgent: its socket, which answers the SSH agent protocol's key list and sign requests.
using System.Buffers.Binary;
using System.Net.Sockets;
using System.Text;

namespace Daldevel.Protocols
{
    public static partial class DAgent
    {
        private const byte AgentFailure = 5;
        private const byte RequestIdentities = 11;
        private const byte IdentitiesAnswer = 12;
        private const byte SignRequest = 13;
        private const byte SignResponse = 14;
        private const uint RsaSha256 = 2;
        private const uint RsaSha512 = 4;

        private static Socket listener;

        /// <summary>The socket an SSH client reaches the agent on (its SSH_AUTH_SOCK), while it runs.</summary>
        public static string SocketPath { get; private set; }

        private static void StartListening()
        {
            SocketPath = Path.Combine(Path.GetTempPath(), $"dagent-{Environment.ProcessId}-{Guid.NewGuid():N}.sock");
            listener = new Socket(AddressFamily.Unix, SocketType.Stream, ProtocolType.Unspecified);
            listener.Bind(new UnixDomainSocketEndPoint(SocketPath));
            listener.Listen();
            Socket current = listener;
            Task.Run(() => Accept(current));
        }

        private static void StopListening()
        {
            listener.Dispose();
            listener = null;
            File.Delete(SocketPath);
            SocketPath = null;
        }

        private static async Task Accept(Socket server)
        {
            try
            {
                while (true)
                {
                    Socket client = await server.AcceptAsync();
                    _ = Task.Run(() => Serve(client));
                }
            }
            catch (Exception ex) when (ex is ObjectDisposedException or SocketException)
            {
                // The agent stopped.
            }
        }

        private static async Task Serve(Socket client)
        {
            using NetworkStream stream = new NetworkStream(client, true);
            byte[] length = new byte[4];
            try
            {
                while (true)
                {
                    await stream.ReadExactlyAsync(length);
                    byte[] request = new byte[BinaryPrimitives.ReadUInt32BigEndian(length)];
                    await stream.ReadExactlyAsync(request);
                    byte[] answer = Answer(request);
                    BinaryPrimitives.WriteUInt32BigEndian(length, (uint)answer.Length);
                    await stream.WriteAsync(length);
                    await stream.WriteAsync(answer);
                }
            }
            catch (Exception ex) when (ex is EndOfStreamException or IOException or SocketException or ArgumentOutOfRangeException)
            {
                // The client left, or sent a request too short for its fields.
            }
        }

        private static byte[] Answer(byte[] request)
        {
            using MemoryStream answer = new MemoryStream();
            if (request.Length > 0 && request[0] == RequestIdentities)
            {
                Key[] list = GetKeyList();
                answer.WriteByte(IdentitiesAnswer);
                WriteUInt32(answer, (uint)list.Length);
                foreach (Key key in list)
                {
                    WriteString(answer, key.PublicKeyBlob);
                    WriteString(answer, Encoding.UTF8.GetBytes(key.Comment ?? string.Empty));
                }
            }
            else if (request.Length > 0 && request[0] == SignRequest)
            {
                int offset = 1;
                byte[] blob = ReadString(request, ref offset);
                byte[] data = ReadString(request, ref offset);
                uint flags = BinaryPrimitives.ReadUInt32BigEndian(request.AsSpan(offset));
                Key key = GetKeyList().FirstOrDefault(held => held.PublicKeyBlob.AsSpan().SequenceEqual(blob));
                if (key == null)
                    return [AgentFailure];

                string algorithm = (flags & RsaSha512) != 0 ? "rsa-sha2-512" : (flags & RsaSha256) != 0 ? "rsa-sha2-256" : key.Type;
                byte[] signature = (key.Algorithms.FirstOrDefault(a => a.Name == algorithm) ?? key.Algorithms[0]).Sign(data);
                Log?.Invoke(null, LogType.KeyUsed, key.Path ?? key.Comment);
                answer.WriteByte(SignResponse);
                WriteString(answer, signature);
            }
            else
            {
                answer.WriteByte(AgentFailure);
            }

            return answer.ToArray();
        }

        private static byte[] ReadString(byte[] buffer, ref int offset)
        {
            int size = (int)BinaryPrimitives.ReadUInt32BigEndian(buffer.AsSpan(offset));
            byte[] value = buffer.AsSpan(offset + 4, size).ToArray();
            offset += 4 + size;
            return value;
        }

        private static void WriteUInt32(Stream stream, uint value)
        {
            byte[] bytes = new byte[4];
            BinaryPrimitives.WriteUInt32BigEndian(bytes, value);
            stream.Write(bytes);
        }

        private static void WriteString(Stream stream, byte[] value)
        {
            WriteUInt32(stream, (uint)value.Length);
            stream.Write(value);
        }
    }
}
