using System.Collections.Generic;
using System.IO;
using Daldevel.RemoteDesktopManager.Business;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static partial class ImportExportManager
    {
        /// <summary>
        /// Writes the entries, prepared for export as the settings say, to the program's own entry
        /// file. Returns false, writing nothing, when there is nothing to export or it fails.
        /// </summary>
        public static bool ExportToRDMFile(ConnectionEngine engine, Connection[] connections, ConnectionExportSettings settings, string fileName)
        {
            var connectionList = new List<Connection>();
            var attachments = new List<AttachmentItem>();
            var handbookPages = new List<ConnectionHandbookPage>();
            if (!PrepareExportToRDMString(engine, connectionList, attachments, handbookPages, connections, settings))
            {
                return false;
            }

            var content = new ConnectionExportContent { Connections = connectionList.ToArray(), Attachments = attachments.ToArray(), HandbookPages = handbookPages.ToArray() };
            SerializationManager.SaveObjectToFile(content, fileName);
            return true;
        }

        /// <summary>
        /// The entries the files give: entry files imported, RDP files imported or linked as the
        /// user chooses once, VNC files linked (a document entry of the file); other files are left
        /// out. Null when the user cancels.
        /// </summary>
        public static Connection[] ImportFiles(IEnumerable<string> fileNames)
        {
            if (!SplitImportOrLinkFiles(fileNames, out var filesToImport, out var filesToLink))
            {
                return null;
            }

            var connections = new List<Connection>();
            foreach (var fileName in filesToImport)
            {
                if (FileManager.IsRDPConfigurationFile(fileName))
                {
                    connections.Add(ImportRDPFile(fileName));
                }
                else
                {
                    connections.AddRange(SerializationManager.LoadObjectFromFile<ConnectionExportContent>(fileName).Connections);
                }
            }

            foreach (var fileName in filesToLink)
            {
                var connection = new Connection { ConnectionType = ConnectionType.Document, Name = Path.GetFileNameWithoutExtension(fileName) };
                connection.Document.FileName = Path.GetFullPath(fileName);
                connection.Document.DocumentDataMode = DocumentDataMode.File;
                connections.Add(connection);
            }

            return connections.ToArray();
        }

        /// <summary>
        /// A remote desktop entry with the host, port, user, domain and desktop size of an RDP
        /// file (lines of "name:type:value"), named after the file.
        /// </summary>
        static Connection ImportRDPFile(string fileName)
        {
            var connection = new Connection { ConnectionType = ConnectionType.RemoteDesktop, Name = Path.GetFileNameWithoutExtension(fileName) };
            var settings = new Dictionary<string, string>();
            foreach (var line in File.ReadAllLines(fileName))
            {
                var parts = line.Split(':', 3);
                if (parts.Length == 3)
                {
                    settings[parts[0].Trim().ToLowerInvariant()] = parts[2].Trim();
                }
            }

            if (settings.TryGetValue("full address", out var address))
            {
                var portIndex = address.LastIndexOf(':');
                connection.Url = address;
                if (portIndex > 0 && int.TryParse(address.Substring(portIndex + 1), out var port))
                {
                    connection.Url = address.Substring(0, portIndex);
                    connection.HostPort = port;
                }
            }

            connection.UserName = settings.GetValueOrDefault("username");
            connection.Domain = settings.GetValueOrDefault("domain");
            int.TryParse(settings.GetValueOrDefault("desktopheight"), out var height);
            int.TryParse(settings.GetValueOrDefault("desktopwidth"), out var width);
            LoadScreenSizes(connection, height, width);
            return connection;
        }
    }
}
