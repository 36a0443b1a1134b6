using System;
using System.Linq;
using System.Net.Http;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Properties;
using Daldevel.Utils;
using Newtonsoft.Json.Linq;

namespace Daldevel.RemoteDesktopManager.Managers
{
    /// <summary>
    /// Reads the password of a PM Pro account from the PM Pro server of a credential entry, with
    /// the entry's API token (its REST API, the token in the AUTHTOKEN header).
    /// </summary>
    public static class PMProManager
    {
        /// <summary>
        /// How an entry refers to a token kept on this computer: the prefix, then the token's ID.
        /// </summary>
        public const string LocalTokenPrefix = "$local:";

        public static string GetAccountName(CredentialsConnection connection)
        {
            return connection.PMProAccountName;
        }

        /// <summary>
        /// The tokens kept on this computer for the engine's data source.
        /// </summary>
        public static PMProToken[] GetAllLocalTokens(ConnectionEngine engine)
        {
            EngineCurrencyManager.AssertNotNull(ref engine, true);

            return OptionManager.OptionSensitive.PMProTokens.Where(t => t.DataSourceID == engine.DataSource.ID).ToArray();
        }

        /// <summary>
        /// Asks the server for the IDs of the entry's resource and account, then for the account's
        /// password. A refused token or an unknown account fails with the server's message.
        /// </summary>
        public static string GetPassword(CredentialsConnection connection)
        {
            string token = ResolveLocalToken(null, connection.PMProToken);
            string baseUrl = connection.PMProUrl.TrimEnd('/') + "/restapi/json/v1/resources/";

            using HttpClient client = HttpUtils.CreateHttpClient();
            client.DefaultRequestHeaders.Add("AUTHTOKEN", token);

            JToken ids = Request(client, baseUrl + "getResourceIdAccountId?RESOURCENAME=" + Uri.EscapeDataString(connection.PMProResourceName ?? string.Empty)
                + "&ACCOUNTNAME=" + Uri.EscapeDataString(connection.PMProAccountName ?? string.Empty));
            JToken password = Request(client, baseUrl + Uri.EscapeDataString((string)ids["RESOURCEID"]) + "/accounts/" + Uri.EscapeDataString((string)ids["ACCOUNTID"]) + "/password");

            return (string)password["PASSWORD"];
        }

        /// <summary>
        /// A stored token that refers to a token kept on this computer becomes that token; any
        /// other is the token itself. A reference to a token this computer doesn't keep fails.
        /// </summary>
        public static string ResolveLocalToken(ConnectionEngine engine, string storedToken)
        {
            if (storedToken == null || !storedToken.StartsWith(LocalTokenPrefix, StringComparison.Ordinal))
            {
                return storedToken;
            }

            PMProToken token = GetAllLocalTokens(engine).FirstOrDefault(t => LocalTokenPrefix + t.ID == storedToken);
            if (token == null)
            {
                throw new InvalidOperationException(string.Format(MsgResources.ThePMProTokenXIsNotKeptOnThisComputer, storedToken));
            }

            return token.Token;
        }

        private static JToken Request(HttpClient client, string url)
        {
            using HttpResponseMessage response = client.GetAsync(url).GetAwaiter().GetResult();
            string body = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
            JToken operation = JObject.Parse(body)["operation"];

            if ((string)operation["result"]["status"] != "Success")
            {
                throw new InvalidOperationException((string)operation["result"]["message"]);
            }

            return operation["Details"];
        }
    }
}
