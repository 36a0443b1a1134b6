namespace Daldevel.Hub.Clients;

/// <summary>
/// When a hub record was created and last changed.
/// </summary>
public class Audit
{
	public DateTime? CreatedOn { get; set; }

	public DateTime? ModifiedOn { get; set; }
}
