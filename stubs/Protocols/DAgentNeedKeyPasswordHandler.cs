// Stand-in for Daldevel.Protocols' NeedKeyPassword delegate: asked when a key needs a passphrase; null means none was given.
namespace Daldevel.Protocols
{
    public delegate SecretString NeedKeyPasswordHandler(string keyPath, string keyInfo);
}
