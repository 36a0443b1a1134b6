/*
 * Checks how PlayListService saves named play lists in a throwaway ConfigFolder, overwrites or
 * refuses a list with a taken name, deletes lists by name and renames them through console
 * prompts. A separate service instance sees what an earlier one saved, so the lists must persist
 * in the folder rather than only in memory.
 */
using Daldevel.RemoteDesktopManager.Business;
using Daldevel.RemoteDesktopManager.Services;
using Daldevel.Tests.Application;
using Xunit;

namespace Daldevel.Tests.ImportExport;

public class PlayListTests
{
    private static ConnectionPlayList PlayList(string name, params string[] ids) => new ConnectionPlayList { Name = name, ConnectionIDs = ids.ToList() };

    [Fact]
    public void APlayListSavedIsListedAfterARestart()
    {
        using var folder = new ConfigFolder();
        Assert.Empty(new PlayListService().GetPlayLists());

        // SavePlayList returns true once it has written the list, and the third, separate service
        // then reads it back.
        Assert.True(new PlayListService().SavePlayList(PlayList("Morning", "a", "b")));

        var saved = Assert.Single(new PlayListService().GetPlayLists());
        Assert.Equal("Morning", saved.Name);
        Assert.Equal(new[] { "a", "b" }, saved.ConnectionIDs);
    }

    [Fact]
    public void OverwriteFalseKeepsTheOneSavedAndDeleteGoesByName()
    {
        using var folder = new ConfigFolder();
        var service = new PlayListService();
        service.SavePlayList(PlayList("Morning", "a"));
        service.SavePlayList(PlayList("Evening", "c"));

        // With overwrite set to false, a list with a taken name is refused and the stored one
        // keeps its IDs. The default call overwrites it in place, so it stays first.
        Assert.False(service.SavePlayList(PlayList("Morning", "b"), false));
        Assert.Equal("a", service.GetPlayLists()[0].ConnectionIDs.Single());
        Assert.True(service.SavePlayList(PlayList("Morning", "b")));
        Assert.Equal("b", service.GetPlayLists()[0].ConnectionIDs.Single());

        service.DeletePlayList("Morning");
        Assert.Equal("Evening", Assert.Single(service.GetPlayLists()).Name);
    }

    [Fact]
    public void EditingRenamesThroughThePromptOrCancels()
    {
        using var folder = new ConfigFolder();
        var service = new PlayListService();
        service.SavePlayList(PlayList("Morning", "a"));
        service.SavePlayList(PlayList("Evening", "c"));

        // These answers end the edit with null, and the stored names stay as they were, as the
        // final assertion shows.
        using (new ConsoleSession("x", "2"))
        {
            Assert.Null(service.EditPlayList(null, service.GetPlayLists()[0]));
        }

        // The answers try Evening, then an empty name, then Dawn; only Dawn is kept, and it takes
        // Morning's place at the head of the list.
        using (new ConsoleSession("Evening", "1", "", "Dawn", "1"))
        {
            // A name already used is refused and asked again.
            Assert.Equal("Dawn", service.EditPlayList(null, service.GetPlayLists()[0]).Name);
        }

        Assert.Equal(new[] { "Evening", "Dawn" }, service.GetPlayLists().Select(p => p.Name));
    }
}
