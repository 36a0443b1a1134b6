using System;

namespace Daldevel.RemoteDesktopManager.Business
{
    /// <summary>
    /// A web page. The entry keeps the whole address; host and port are read from it and written
    /// into it.
    /// </summary>
    public class WebBrowserConnectionTypeDescriptor : ConnectionTypeCoreDescriptor
    {
        public override ConnectionType ConnectionType => ConnectionType.WebBrowser;

        public override string Name => "Web browser (http/https)";

        public override ConnectionCategory ConnectionCategory => ConnectionCategory.Web;

        public override bool SupportEmbedded => true;

        public override bool SupportNavigateTo => true;

        public override bool SupportNoCredentialLogon => true;

        /// <summary>
        /// The port of the address's scheme (https 443, http 80); https when it names none.
        /// </summary>
        public override int GetDefaultPort(Connection connection)
        {
            return TryGetUri(connection, out var uri) && uri.Scheme == Uri.UriSchemeHttp ? 80 : 443;
        }

        public override string GetHost(Connection connection)
        {
            return TryGetUri(connection, out var uri) ? uri.Host : connection.Url ?? string.Empty;
        }

        public override void SetHost(Connection connection, string host)
        {
            if (!TryGetUri(connection, out var uri))
            {
                connection.Url = host;
                return;
            }

            connection.Url = new UriBuilder(uri) { Host = host }.Uri.ToString();
        }

        public override int GetHostPort(Connection connection)
        {
            return TryGetUri(connection, out var uri) ? uri.Port : GetDefaultPort(connection);
        }

        public override void SetHostPort(Connection connection, int port)
        {
            if (TryGetUri(connection, out var uri))
            {
                connection.Url = new UriBuilder(uri) { Port = port > 0 ? port : -1 }.Uri.ToString();
            }
        }

        public override string GetHostUrl(Connection connection)
        {
            return connection.Url ?? string.Empty;
        }

        public override void SetHostUrl(Connection connection, string url)
        {
            connection.Url = url;
        }

        /// <summary>
        /// The site's address without its path (scheme, host and port).
        /// </summary>
        public override string GetHostUrlMain(Connection connection)
        {
            return TryGetUri(connection, out var uri) ? uri.GetLeftPart(UriPartial.Authority) : connection.Url ?? string.Empty;
        }

        /// <summary>
        /// The address, with https put in front when it names no scheme.
        /// </summary>
        private static bool TryGetUri(Connection connection, out Uri uri)
        {
            uri = null;
            var url = connection.Url;

            if (string.IsNullOrEmpty(url))
            {
                return false;
            }

            if (!url.Contains("://"))
            {
                url = "https://" + url;
            }

            return Uri.TryCreate(url, UriKind.Absolute, out uri);
        }
    }
}
