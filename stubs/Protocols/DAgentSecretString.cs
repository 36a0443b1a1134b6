// Stand-in for Daldevel.Protocols' SecretString: a passphrase handed to the key agent, cleared when disposed.
namespace Daldevel.Protocols
{
    public sealed class SecretString : IDisposable
    {
        private readonly char[] value;

        public SecretString(ReadOnlySpan<char> value)
        {
            this.value = value.ToArray();
        }

        internal string Reveal() => new string(value);

        public void Dispose() => Array.Clear(value);
    }
}
