namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A data source kept by the online service: where the service is and the credentials it keeps
    /// for it. Its web client reads them when it logs in.
    /// </summary>
    public interface ICloudDataSource
    {
        bool AlwaysAskForPassword { get; }

        string Password { get; }

        string Server { get; }

        void Login();
    }
}
