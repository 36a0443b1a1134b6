/*
 * Lists None, Partial, Prompt and Background; None, value zero, is the default.
 */
namespace Daldevel.RemoteDesktopManager
{
    public enum CredentialResolveMode
    {
        None,
        Partial,
        Prompt,
        Background
    }
}
