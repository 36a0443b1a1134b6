using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.Entities;
using Daldevel.RemoteDesktopManager.Kernel;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Properties;
using Daldevel.Utils;

namespace Daldevel.RemoteDesktopManager.RDMOProxy
{
    /// <summary>
    /// The client of the online service (JSON over HTTP at the data source's server URL). It keeps
    /// the credentials of its last valid login, so that a later login needs no prompt, and the
    /// session token until it is reset. A call the service refuses for want of a session throws
    /// UnauthorizedAccessException.
    /// </summary>
    public class RDMOWebApiClient
    {
        private static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions(JsonSerializerDefaults.Web) { Converters = { new JsonStringEnumConverter() } };

        private readonly ICloudDataSource dataSource;
        private HttpClient httpClient = new HttpClient();
        private string token;
        private string userName;
        private SecureString password;
        private string applicationPassword;
        private string source;

        public RDMOWebApiClient(ICloudDataSource dataSource, string userName)
        {
            this.dataSource = dataSource;
            this.userName = userName;
        }

        /// <summary>
        /// Logs in with the stored credentials (those of the last valid login, else the user name
        /// given and the data source's password); asks for them when forcePrompt is set, the data
        /// source always asks, or they are missing. Null when the prompt is cancelled.
        /// </summary>
        public RDMOLoginEntity Login(ConnectionEngine engine, string userName, bool forcePrompt, string source, string applicationPassword)
        {
            string user = this.userName ?? userName;
            string secret = StringUtils.FromSecureString(this.password);
            if (string.IsNullOrEmpty(secret))
            {
                secret = this.dataSource.Password;
            }

            if (forcePrompt || this.dataSource.AlwaysAskForPassword || string.IsNullOrEmpty(user) || string.IsNullOrEmpty(secret))
            {
                user = UIService.ShowTextFieldDialog(engine, MsgResources.LogInToTheOnlineService, user, MsgResources.OnlineUserName);
                secret = user == null ? null : UIService.ShowLoginPassword(MsgResources.OnlinePassword, null);
                if (secret == null)
                {
                    return null;
                }
            }

            var login = this.Send<RDMOLoginEntity>(HttpMethod.Post, "api/login", new { UserName = user, Password = secret, ApplicationPassword = applicationPassword, Source = source });
            if (login?.Result == RDMOLoginResult.Valid)
            {
                this.token = login.Token;
                this.userName = user;
                this.password = StringUtils.ToSecureString(secret);
                this.applicationPassword = applicationPassword;
                this.source = source;
            }

            return login;
        }

        /// <summary>
        /// Logs in again with the credentials of the last valid login, for a new session token.
        /// </summary>
        public bool RefreshToken(ConnectionEngine engine)
        {
            return this.Login(engine, this.userName, false, this.source, this.applicationPassword)?.Result == RDMOLoginResult.Valid;
        }

        /// <summary>
        /// Ends the session (on the service too, when it can be reached) and starts a new HTTP
        /// client; the stored credentials stay.
        /// </summary>
        public void ResetWebClient()
        {
            if (this.token != null)
            {
                try
                {
                    this.Send<object>(HttpMethod.Post, "api/logoff", new { });
                }
                catch (Exception ex) when (ex is HttpRequestException || ex is UnauthorizedAccessException)
                {
                    LogManager.LogDebug(ex);
                }
            }

            this.token = null;
            this.httpClient.Dispose();
            this.httpClient = new HttpClient();
        }

        public RDMODriveDataSourceInfo[] GetDriveDataSources()
        {
            return this.Send<RDMODriveDataSourceInfo[]>(HttpMethod.Get, "api/drive/datasources", null);
        }

        public RDMOSaveBackupResult SaveBackup(string dataSourceName, string data, int entryCount, int itemCount, bool manualBackup)
        {
            return this.Send<RDMOSaveBackupResult>(HttpMethod.Post, "api/backups", new { DataSourceName = dataSourceName, Data = data, EntryCount = entryCount, ItemCount = itemCount, ManualBackup = manualBackup });
        }

        public RDMOBackupHistory[] GetBackupHistory(string dataSourceName)
        {
            return this.Send<RDMOBackupHistory[]>(HttpMethod.Get, "api/backups?dataSourceName=" + Uri.EscapeDataString(dataSourceName ?? string.Empty), null);
        }

        /// <summary>
        /// The protected entries of one backup of the data source; null when the service has no such backup.
        /// </summary>
        public string GetBackup(string dataSourceName, int historyId)
        {
            return this.Send<BackupData>(HttpMethod.Get, $"api/backups/{historyId}?dataSourceName={Uri.EscapeDataString(dataSourceName ?? string.Empty)}", null)?.Data;
        }

        private T Send<T>(HttpMethod method, string path, object body)
        {
            var request = new HttpRequestMessage(method, new Uri(new Uri(this.dataSource.Server.TrimEnd('/') + "/"), path));
            if (this.token != null)
            {
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", this.token);
            }

            if (body != null)
            {
                request.Content = new StringContent(JsonSerializer.Serialize(body, jsonOptions), Encoding.UTF8, "application/json");
            }

            using (var response = this.httpClient.Send(request))
            {
                switch (response.StatusCode)
                {
                    case HttpStatusCode.Unauthorized:
                        throw new UnauthorizedAccessException(MsgResources.TheOnlineSessionHasEnded);
                    case HttpStatusCode.NotFound:
                        return default;
                }

                using (var stream = response.Content.ReadAsStream())
                {
                    return JsonSerializer.Deserialize<T>(stream, jsonOptions);
                }
            }
        }

        private class BackupData
        {
            public string Data { get; set; }
        }
    }
}
