namespace Daldevel.Rdp.Native;

/// <summary>
/// Settings of the clipboard channel.
/// </summary>
public class CliprdrSettings
{
    /// <summary>
    /// When set, the server clipboard is kept in step with the system pasteboard (PasteboardCliprdr);
    /// otherwise the session keeps its own clipboard store (CliprdrImpl).
    /// </summary>
    public bool EnableManagedClipboard { get; set; }
}
