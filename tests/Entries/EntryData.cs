/*
 * Builds test entries and connection engines over a data source that starts empty, so each call
 * gives a test its own set of entries. Engine saves every given entry into the new data source
 * before wrapping it, and Credential starts from Entry and fills in the entry's Credentials.
 */
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.DataSources;

namespace Daldevel.Tests.Entries;

// Entries, and an engine on a fresh in-memory data source.
internal static class EntryData
{
    public static ConnectionEngine Engine(params Connection[] connections)
    {
        var dataSource = new BaseConnectionDataSource { DataSourceType = DataSourceType.ExcludeCurrentDataSource };
        foreach (var connection in connections)
        {
            dataSource.SaveConnection(connection);
        }

        return new ConnectionEngine(dataSource);
    }

    public static Connection Entry(ConnectionType type, string host = null, int port = 0, string subType = null)
    {
        // Name is set to the enum name of the type, and host, port and subtype stay at their
        // defaults unless passed, so the code under test must supply any defaults itself.
        return new Connection { Name = type.ToString(), ConnectionType = type, ConnectionSubType = subType, Url = host, HostPort = port };
    }

    public static Connection Credential(string userName, string password, string domain = null)
    {
        var credential = Entry(ConnectionType.Credential);
        credential.Credentials.UserName = userName;
        credential.Credentials.Password = password;
        credential.Credentials.Domain = domain;
        return credential;
    }
}
