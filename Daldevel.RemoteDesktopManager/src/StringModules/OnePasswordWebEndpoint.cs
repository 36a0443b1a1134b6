namespace Daldevel.RemoteDesktopManager.StringModules
{
    /// <summary>
    /// The 1Password servers, by region, as the address signed in to.
    /// </summary>
    public sealed class OnePasswordWebEndpoint
    {
        public static readonly OnePasswordWebEndpoint Com = new OnePasswordWebEndpoint("https://my.1password.com");

        public static readonly OnePasswordWebEndpoint Ca = new OnePasswordWebEndpoint("https://my.1password.ca");

        public static readonly OnePasswordWebEndpoint Eu = new OnePasswordWebEndpoint("https://my.1password.eu");

        private OnePasswordWebEndpoint(string url)
        {
            Url = url;
        }

        public string Url { get; }
    }
}
