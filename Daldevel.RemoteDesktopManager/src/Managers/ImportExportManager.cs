/*
 * Readies connections for export to the application's own format, splits incoming files into those
 * to import and those to link, and maps a width and height to a preset screen size.
 * PrepareExportToRDMString clones each requested connection and adjusts only the clone to match
 * ConnectionExportSettings. It appends the clones, attachments and handbook pages to lists the
 * caller owns, and gathers attachments either from a Hub data source or per connection from the
 * current data source. A wait indicator is shown first and hidden in the finally block.
 * SplitImportOrLinkFiles asks the user about RDP files at most once per call, and that answer
 * applies to every later RDP file in the batch.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Properties;
using Daldevel.Images;
using Daldevel.Utils;

namespace Daldevel.RemoteDesktopManager.Managers
{
    public static partial class ImportExportManager
    {
        /// <summary>
        /// Results go into the caller's lists rather than being returned. Returns false when input
        /// is missing or when any exception is caught, and true otherwise. Items added before an
        /// exception stay in the lists. attachmentsItems and connectionHandbookPages may be null;
        /// the attachment and documentation steps are then skipped.
        /// </summary>
        static bool PrepareExportToRDMString(ConnectionEngine engine, List<Connection> connectionList, List<AttachmentItem> attachmentsItems, List<ConnectionHandbookPage> connectionHandbookPages, Connection[] connections, ConnectionExportSettings connectionExportSettings, bool resolveSensitivesAndPasswords = true, bool showWaitProcess = true)
        {
            EngineCurrencyManager.AssertNotNull(ref engine);

            // This check runs before the wait indicator is shown, so returning here needs no
            // matching HideWaitProgress.
            if (connections.IsNullOrEmpty() || connections.Length == 0 || connectionList == null || connectionExportSettings == null)
            {
                return false;
            }

            // Holds the cloned children of all requested connections. Nothing here adds them to
            // connectionList; they are only passed to ExportRelatedConnections when IncludeRelated
            // is set.
            var newChildrenConnection = new List<Connection>();

            try
            {
                if (showWaitProcess)
                {
                    UIManager.ShowWaitProgress(MsgResources.Exporting);
                }

                foreach (var connection in connections)
                {
                    // Null entries are skipped, and so is any connection whose ID is already in
                    // connectionList. That covers a list the caller filled in advance and the same
                    // connection passed twice.
                    if (connection != null && !connectionList.Exists(i => i.ID == connection.ID))
                    {                                                                        
                        // The clone is what gets exported; credential, permission, group and
                        // favorite changes below touch only the clone, and so do the passwords
                        // and sensitives resolved.
                        var clonedConnection = connection.Clone(keepId: true);
                        clonedConnection.ID = connection.ID; // closest history entries are created with a different ID in the clone method                        

                        // Resolution happens only when both the settings flag and the parameter
                        // are true; either one can turn it off.
                        if (connectionExportSettings.ResolveSensitivesAndPasswords & resolveSensitivesAndPasswords)
                        {
                            ActionManager.ResolveSensitives(engine, clonedConnection);
                            ActionManager.ResolvePasswords(engine, clonedConnection);
                        }
                        
                        if (!connectionExportSettings.IncludeCredentials)
                        {
                            ClearCredentials(clonedConnection);
                        }

                        // Group holds paths separated by semicolons. Only the entries equal to
                        // GroupMain are kept, and the clone's group is replaced only when exactly
                        // one remains. Example: Group "A;B\C" with GroupMain "A" leaves ["A"], so
                        // Group becomes "A". If no entry matches, the clone keeps the full value.
                        if (connectionExportSettings.ExcludeShortcuts && !string.IsNullOrEmpty(connection.Group))
                        {
                            List<string> groupSplit = connection.Group.Split(';').ToList();
                            groupSplit.Remove(x => x.Equals(connection.GroupMain) == false);
                            if (groupSplit.Count == 1)
                            {
                                clonedConnection.Group = groupSplit[0];
                            }
                        }

                        if (connectionExportSettings.RemovePermissions)
                        {
                            // set view override to use the main value
                            clonedConnection.Security.RoleOverride = SecurityRoleOverride.none;
                            clonedConnection.Security.ViewOverride = SecurityRoleOverride.none;
                            // With the overrides set to none and the permission array emptied, the
                            // exported clone carries no security settings of its own.
                            clonedConnection.Security.AllowOffline = AllowOffline.none;
                            clonedConnection.Security.Permissions = Array.Empty<ConnectionPermission>();                            
                        }

                        if (connectionExportSettings.RememberFavorites)
                        {
                            var favoriteFolders = Daldevel.RemoteDesktopManager.Managers.FavoriteManager.Folders;

                            // Every folder is checked without breaking out of the loop, so a
                            // connection listed in several favorite folders ends up with the name
                            // of the last matching folder as FavoritePath.
                            foreach (var favoriteFolder in favoriteFolders)
                            {
                                if (favoriteFolder.IDs.Contains(clonedConnection.IDString))
                                {
                                    clonedConnection.IsFavorite = true;
                                    clonedConnection.FavoritePath = favoriteFolder.Name;
                                }
                            }
                        }

                        // Clear Hub property for save
                        clonedConnection.Hub = null;

                        // The clone is added only after every adjustment, because the attachment
                        // and handbook steps below walk connectionList.
                        connectionList.Add(clonedConnection);

                        // Children are read from the original connection through the engine, not
                        // from the clone. They are cloned here without the credential, permission
                        // or group changes made to the parent above.
                        var connectionChildrens = connection.GetChildrenSorted(engine);
                        foreach (var connectionChild in connectionChildrens)
                        {
                            if (connectionChild != null && !newChildrenConnection.Exists(i => i.ID == connectionChild.ID)) //To prevent infinite loop
                            {
                                var newConnection = connectionChild.Clone(false, true);
                                // Clear Hub property for save
                                newConnection.Hub = null;
                                newChildrenConnection.Add(newConnection);
                            }
                        }
                    }
                }

                // Credential handling for the related connections is left to
                // ExportRelatedConnections, which receives the IncludeCredentials flag.
                if (connectionExportSettings.IncludeRelated)
                {
                    ExportRelatedConnections(engine, connectionList, newChildrenConnection, connectionExportSettings.IncludeCredentials);
                }

                if (connectionExportSettings.RemoveAllGroups)
                {
                    // The loop runs backwards so that RemoveAt does not shift entries not yet
                    // visited. Group entries are removed and every other entry is moved to the
                    // root by emptying Group. This applies to everything connectionList holds at
                    // this point, including entries the caller supplied.
                    for (int i = connectionList.Count - 1; i >= 0; i--)
                    {
                        if (connectionList[i].ConnectionType == ConnectionType.Group)
                        {
                            connectionList.RemoveAt(i);
                        }
                        else
                        {
                            connectionList[i].Group = string.Empty;
                        }
                    }
                }

                var includeAttachments = connectionExportSettings.IncludeAttachments && attachmentsItems != null;
                // Documentation also needs attachmentsItems, because the attachments of handbook
                // pages are collected there.
                var includeDocumentation = connectionExportSettings.IncludeDocumentation && engine.DataSource.Handbook.IsSupported && attachmentsItems != null && connectionHandbookPages != null;

                // On a Hub with both options on, handbook pages and attachments are prepared once
                // with the true flag. The separate branches below would otherwise call
                // PrepareHubAttachmentsForExport twice, once with each flag.
                if (includeAttachments && includeDocumentation && DataSourceManager.IsHub)
                {
                    connectionHandbookPages.AddRange(PrepareHubHandbooksForExport(engine, connectionList));
                    attachmentsItems.AddRange(PrepareHubAttachmentsForExport(engine, connectionList, true));
                }
                else
                {
                    if (includeAttachments)
                    {
                        if (DataSourceManager.IsHub)
                        {
                            attachmentsItems.AddRange(PrepareHubAttachmentsForExport(engine, connectionList, false));

                        }
                        else
                        {
                            foreach (var connection in connectionList)
                            {
                                // Outside a Hub, attachments are gathered per connection, and only
                                // for connections the engine is allowed to view attachments of.
                                if (connection != null && AttachmentManager.CanView(engine, connection))
                                {
                                    var attachments = AttachmentManager.GetAttachments(engine, connection);
                                    // removing "noexport" attachments
                                    for (int i = attachments.Count - 1; i >= 0; i--)
                                    {
                                        var attachment = attachments[i];
                                        // && binds tighter than ||. An attachment is dropped when
                                        // its Document is null, or when the user is neither admin
                                        // nor vault owner and the document does not allow export.
                                        // Admins and vault owners keep non-exportable attachments.
                                        if (attachment?.Document == null || !engine.IsAdminOrVaultOwner && !attachment.Document.AllowExport)
                                        { 
                                            attachments.RemoveAt(i);
                                            continue;
                                        }

                                        // Content is loaded into AttachmentData so the exported
                                        // item carries its data. This goes through
                                        // ConnectionManager.DataSource rather than
                                        // engine.DataSource.
                                        var document = ConnectionManager.DataSource.Attachment.GetDocument(attachment,false);
                                        attachment.AttachmentData = document;
                                    }

                                    attachmentsItems.AddRange(attachments);

                                    // Document connections whose data mode is DataSource or File
                                    // also have an embedded attachment. It is exported alongside
                                    // the regular ones, looked up through CurrentUIEngine.
                                    if (connection.ConnectionType == ConnectionType.Document && (connection.Document.DocumentDataMode == DocumentDataMode.DataSource || connection.Document.DocumentDataMode == DocumentDataMode.File))
                                    {
                                        var attachment = AttachmentManager.GetEmbeddedAttachment(EngineCurrencyManager.CurrentUIEngine, connection.IDString, connection.EmbeddedDataInfo?.SubType, false);
                                        if (attachment != null)
                                        {
                                            var document = ConnectionManager.DataSource.Attachment.GetDocument(attachment, false);
                                            attachment.AttachmentData = document;
                                            attachmentsItems.Add(attachment);
                                        }
                                    }
                                }
                            }
                        }
                    }     
                    
                    if (includeDocumentation)
                    {
                        if (DataSourceManager.IsHub)
                        {
                            connectionHandbookPages.AddRange(PrepareHubHandbooksForExport(engine, connectionList));
                            attachmentsItems.AddRange(PrepareHubAttachmentsForExport(engine, connectionList, true));
                        }
                        else
                        {
                            foreach (var connection in connectionList)
                            {
                                // Connections without the HandbookView right contribute neither
                                // pages nor page attachments.
                                if (!engine.Role.HasAccess(connection, SecurityRoleRight.HandbookView))
                                {
                                    continue;
                                }
                                
                                // Handbook pages
                                var connectionHandbookPageArray = ConnectionManager.DataSource.Handbook.GetHandbookPages(connection);
                                if (connectionHandbookPageArray != null)
                                {
                                    connectionHandbookPages.AddRange(connectionHandbookPageArray);

                                    // Pages attachments
                                    var privateAttachments = ConnectionManager.DataSource.Attachment.GetPrivateAttachments(connection, PrivateAttachmentType.HandbookPage);
                                    // Only page attachments that pass the export check are added
                                    // to attachmentsItems. Removing the others from
                                    // privateAttachments affects only this local list.
                                    if (privateAttachments != null)
                                    {
                                        for (int i = privateAttachments.Count - 1; i >= 0; i--)
                                        {
                                            var attachment = privateAttachments[i];
                                            if (!engine.IsAdminOrVaultOwner && !attachment.Document.AllowExport)
                                            {
                                                privateAttachments.RemoveAt(i);
                                                continue;
                                            }

                                            var document = ConnectionManager.DataSource.Attachment.GetDocument(attachment, false);
                                            attachment.AttachmentData = document;
                                            attachmentsItems.Add(attachment);
                                        }
                                    }
                                }                                
                            }
                        }
                    }
                }

                if (connectionExportSettings.LogExport)
                {
                    // Logs each entry of the connections argument as given, not the clones or any
                    // related or child connections.
                    connections.ForEach(c => LogManager.LogConnectionExported(engine, c, LogConnectionExportedFormat.Rdm));
                }

                return true;
            }
            catch (Exception ex)
            {
                // The exception is logged without being shown, and the method reports failure
                // through its return value.
                LogManager.LogSilentError(ex);
                return false;
            }
            finally
            {
                // Runs on every path after the try begins, including the catch, so the indicator
                // shown above is always hidden.
                if (showWaitProcess)
                {
                    UIManager.HideWaitProgress();
                }
            }
        }

        /// <summary>
        /// RDP files go to the import or link list depending on forcelinkRDP. VNC files are always
        /// linked, RDM files are always imported, and any other file is silently dropped. Returns
        /// false only when the user cancels; both outputs are then null.
        /// </summary>
        static bool SplitImportOrLinkFiles(IEnumerable<string> fileNames, out string[] filesToImport, out string[] filesToLink, bool? forcelinkRDP = null)
        {
            var importFileNames = new List<string>();
            var linkFileNames = new List<string>();
            foreach (var fileName in fileNames)
            {
                if (FileManager.IsRDPConfigurationFile(fileName))
                {
                    // A null forcelinkRDP means no choice was given. The answer is written back
                    // into the parameter, so the question appears at most once per call.
                    if (forcelinkRDP == null)
                    {

                        // Yes means import the RDP content and No means link to the file. Any
                        // other dialog result falls to the default case and is treated as import.
                        switch (UIManager.ShowYesNoCancelMessage(ImageResources.GetSvgLargeImage(SvgNames.Import), MsgResources.LinkRDPOrImportContent, MsgResources.ImportRDPcontent, MsgResources.LinkToRDPfile))
                        {
                            case System.Windows.Forms.DialogResult.Cancel:
                                // Cancel discards the whole batch, including files already sorted
                                // earlier in the loop.
                                filesToImport = null;
                                filesToLink = null;
                                return false;
                            case System.Windows.Forms.DialogResult.No:
                                forcelinkRDP = true;
                                break;
                            case System.Windows.Forms.DialogResult.Yes:
                                forcelinkRDP = false;
                                break;
                            default:
                                forcelinkRDP = false;
                                break;
                        }
                    }

                    if (forcelinkRDP == true)
                    {
                        linkFileNames.Add(fileName);
                    }
                    else
                    {
                        importFileNames.Add(fileName);
                    }
                }
                else if (FileManager.IsVNCConfigurationFile(fileName))
                {
                    linkFileNames.Add(fileName);
                }
                else if (FileManager.IsRDMFile(fileName))
                {
                    importFileNames.Add(fileName);                    
                }
            }

            // Either array may be empty, for example when no file matched a known type.
            filesToImport = importFileNames.ToArray();
            filesToLink = linkFileNames.ToArray();

            return true;
        }

        /// <summary>
        /// Sets a preset only for an exact width and height pair; any other pair gives UseDefault.
        /// Example: width 1920 with height 1080 selects S1920x1080, and 1920 with 1200 selects
        /// S1920x1200, but 1920 with 1000 matches neither guard and falls to default.
        /// </summary>
        static void LoadScreenSizes(Connection connection, int height, int width)
        {
            switch (width)
            {
                case 640 when height == 480:
                    connection.ScreenSize = ScreenSize.S640x480;
                    break;
                case 800 when height == 600:
                    connection.ScreenSize = ScreenSize.S800x600;
                    break;
                case 1024 when height == 768:
                    connection.ScreenSize = ScreenSize.S1024x768;
                    break;
                // The 1152 by 864 case has no statements and shares the section below it, so it is
                // also stored as S1280x1024.
                case 1152 when height == 864:
                case 1280 when height == 1024:
                    connection.ScreenSize = ScreenSize.S1280x1024;
                    break;
                case 1440 when height == 900:
                    connection.ScreenSize = ScreenSize.S1440x900;
                    break;
                case 1600 when height == 1200:
                    connection.ScreenSize = ScreenSize.S1600x1200;
                    break;
                case 1680 when height == 1050:
                    connection.ScreenSize = ScreenSize.S1680x1050;
                    break;
                case 1920 when height == 1200:
                    connection.ScreenSize = ScreenSize.S1920x1200;
                    break;
                case 1920 when height == 1080:
                    connection.ScreenSize = ScreenSize.S1920x1080;
                    break;
                default:
                    connection.ScreenSize = ScreenSize.UseDefault;
                    break;
            }
        }
    }
}
