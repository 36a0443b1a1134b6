namespace Daldevel.Hub.Clients;

/// <summary>
/// A hub user, as pre-login returns it.
/// </summary>
public class User
{
	public bool IsEnabled { get; set; }
}
