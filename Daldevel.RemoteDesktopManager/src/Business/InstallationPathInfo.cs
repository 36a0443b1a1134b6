namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// Where a program that an entry kind opens may be installed.
    /// </summary>
    public class InstallationPathInfo
    {
        public string Name { get; set; }

        public string Path { get; set; }
    }
}
