namespace Daldevel.Rdp.Native;

/// <summary>
/// How Credentials.Parse treats a user name that carries its domain.
/// </summary>
public enum CredentialParsingBehaviour
{
    /// <summary>User name and domain are used as given.</summary>
    None,

    /// <summary>"DOMAIN\user" and "user@domain" are split into user name and domain.</summary>
    Split,

    /// <summary>A separate domain is joined to the user name as "DOMAIN\user", leaving the domain empty.</summary>
    Join,
}
