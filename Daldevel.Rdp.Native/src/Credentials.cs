/*
 * Builds the pair handed to the engine, splitting or joining a domain written into the user name
 * as asked.
 */
namespace Daldevel.Rdp.Native;

/// <summary>
/// A user name and domain as they are handed to the engine.
/// </summary>
public class Credentials
{
    public Credentials(string username, string domain)
    {
        Username = username;
        Domain = domain;
    }

    public string Username { get; }

    public string Domain { get; }

    public static Credentials Parse(string? username, string? domain, CredentialParsingBehaviour parsingBehaviour)
    {
        username ??= string.Empty;
        domain ??= string.Empty;
        // Split cuts at the first backslash or else the last @, so "a@b@c" gives user "a@b" and
        // domain "c".
        var backslash = username.IndexOf('\\');
        var at = username.LastIndexOf('@');

        if (parsingBehaviour == CredentialParsingBehaviour.Split)
        {
            // A backslash wins over an @, so "CORP\bob@x" gives user "bob@x" and domain "CORP".
            if (backslash >= 0)
            {
                return new Credentials(username[(backslash + 1)..], username[..backslash]);
            }

            if (at >= 0)
            {
                return new Credentials(username[..at], username[(at + 1)..]);
            }
        }
        else if (parsingBehaviour == CredentialParsingBehaviour.Join && domain.Length > 0 && backslash < 0 && at < 0)
        {
            return new Credentials($"{domain}\\{username}", string.Empty);
        }

        // None, and Split or Join when their conditions fail, keep both values as given.
        return new Credentials(username, domain);
    }
}
