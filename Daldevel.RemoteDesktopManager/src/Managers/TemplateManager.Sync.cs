namespace Daldevel.RemoteDesktopManager.Managers
{
    public static partial class TemplateManager
    {
        /// <summary>
        /// Set while a synchronizer whose entries take nothing from a template group runs: laying
        /// a template group over an entry then fails.
        /// </summary>
        public static bool FailOnTemplateGroup { get; set; }
    }
}
