namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// An open-source component the program ships with: its licence, where to find it and what it
    /// is used for. Version is empty when the component's file is not beside the program.
    /// </summary>
    public class OpenSourceLicense
    {
        public string Name { get; set; }

        public string Version { get; set; }

        public string LicenseName { get; set; }

        public string LicenseFileName { get; set; }

        public string Website { get; set; }

        public string SourceLink { get; set; }

        public string DownloadLink { get; set; }

        public string Usages { get; set; }
    }
}
