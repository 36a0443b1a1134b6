namespace Daldevel.Hub.Clients;

/// <summary>
/// The audit part of a hub record; the program reads none of its values.
/// </summary>
public class Audit
{
}
