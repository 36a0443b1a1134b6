/*
 * Helpers for synchronizer tests. OpenEngine opens an XML data source in a folder and, unless an
 * ID is given, makes its engine the current one. Synchronizer saves a synchronizer entry whose
 * source is a JSON file written by Source. Stored rereads the XML file to see what a run saved,
 * and WaitFor and WaitForRun poll until a background run has finished.
 */
using System.Text.Json;
using Daldevel.RemoteDesktopManager;
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Business.DataSources;
using Daldevel.RemoteDesktopManager.Managers;
using Xunit;

namespace Daldevel.Tests.Sync;

// A local XML data source in the config folder, synchronizer entries over JSON sources, and waiting for background runs.
internal static class SyncData
{
    public static ConnectionEngine OpenEngine(string folder, string name = "entries.xml", Guid? id = null)
    {
        var dataSource = new BaseConnectionDataSource { DataSourceType = DataSourceType.Xml, FileName = Path.Combine(folder, name) };
        // Without an ID, the source keeps the ID it was created with.
        dataSource.ID = id ?? dataSource.ID;
        dataSource.Load();
        var engine = new ConnectionEngine(dataSource);
        // Only an open without a fixed ID becomes the current engine, so opening a second source
        // with a given ID leaves the current engine in place.
        EngineCurrencyManager.DataSourceEngine = id == null ? engine : EngineCurrencyManager.DataSourceEngine;
        return engine;
    }

    public static Connection Directory(ConnectionEngine engine, string folder, bool automatic = true)
    {
        return Synchronizer(engine, SyncConnectionType.ActiveDirectory, null, Source(folder, new[] { new { Name = "pc", Address = "10.0.0.1" } }), automatic);
    }

    public static Connection Synchronizer(ConnectionEngine engine, SyncConnectionType type, string subType, string source, bool automatic = false)
    {
        var synchronizer = new Connection { Name = "Sync " + type, ConnectionType = ConnectionType.Synchronizer };
        synchronizer.Sync = new SyncConnection { SyncType = type, ConnectionSubType = subType, Source = source, AutomaticSync = automatic, DestinationGroup = "Servers" };
        engine.DataSource.SaveConnection(synchronizer);
        return synchronizer;
    }

    public static string Source(string folder, object records)
    {
        // Each call makes a new file name, so every change of source gets its own path.
        var fileName = Path.Combine(folder, Guid.NewGuid() + ".json");
        File.WriteAllText(fileName, JsonSerializer.Serialize(records));
        return fileName;
    }

    public static Connection[] Stored(ConnectionEngine engine, ConnectionType type)
    {
        // A fresh data source reads the file, so the result shows what was saved rather than what
        // the engine holds in memory; entries come back sorted by name.
        var dataSource = new BaseConnectionDataSource { DataSourceType = DataSourceType.Xml, FileName = engine.DataSource.FileName };
        dataSource.Load();
        return dataSource.Connections.Where(c => c.ConnectionType == type).OrderBy(c => c.Name).ToArray();
    }

    public static void WaitFor(Func<bool> condition)
    {
        // Polls every 20 ms and fails the test after 15 seconds; a condition that is already true
        // returns at once.
        var until = DateTime.Now.AddSeconds(15);
        while (!condition())
        {
            Assert.True(DateTime.Now < until, "timed out");
            Thread.Sleep(20);
        }
    }

    public static void WaitForRun(Connection synchronizer)
    {
        // A run counts as finished once this synchronizer has a last synchronization date and no
        // run is in progress.
        WaitFor(() => SyncTypeManager.GetLastSynchronizationDate(synchronizer.ID) != null && !SyncTypeManager.Running);
    }
}
