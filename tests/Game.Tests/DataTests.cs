using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Tests share the engine's static state (persistentDataPath and more), so none run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class DataTests : IDisposable
{
    readonly string dir = Path.Combine(Path.GetTempPath(), "gamedata-" + Guid.NewGuid().ToString("N"));

    public DataTests()
    {
        Application.persistentDataPath = dir;
    }

    public void Dispose()
    {
        Directory.Delete(dir, true);
    }

    [Fact]
    public void PlayerInfoIsSavedAndKeptWhenTheDatabaseIsOpenedAgain()
    {
        PlayerInfo info = LocalDataService.GetPlayerInfo();
        Assert.False(info.isSignUped);
        info.coin += 500;
        info.isSignUped = true;
        info.resolution = "a'b";
        LocalDataService.UpdatePlayerInfo(info);

        PlayerInfo again = LocalDataService.GetPlayerInfo();
        Assert.Equal((info.coin, true, "a'b"), (again.coin, again.isSignUped, again.resolution));
        Assert.True(File.Exists(Path.Combine(dir, "dynamicdb.db")));
    }

    // Each query below builds its own SQL: by a field, two fields, an id range, a chapter's id range, the last id, a role's st_id,
    // the weapon parts (st_id up to 90) and a part's materials.
    [Fact]
    public void RowsAreInsertedFoundByTheirQueriesAndDeleted()
    {
        LocalDataService.InsertDyMap(new DyMap { star = 2 });
        Assert.Equal((2, 2), (LocalDataService.GetLastDyMap().id, LocalDataService.GetLastDyMap().star));
        Assert.Equal(new[] { 1, 2 }, LocalDataService.GetDyMapsByChapterId(1).Select(m => m.id));
        Assert.Empty(LocalDataService.GetDyMapsByChapterId(2));

        Assert.Equal(new[] { 1, 2 }, LocalDataService.GetStTalkingsByMapIdAndPosition(1, 1).Select(t => t.id));
        Assert.Equal(new[] { 3, 4 }, LocalDataService.GetStTalkingsByMapIds(3, 4).Select(t => t.id));
        Assert.Equal((2, 3), (LocalDataService.GetStUpgrade(2, 3).equipment, LocalDataService.GetStUpgrade(2, 3).level));
        Assert.Equal(2, LocalDataService.GetDyRoleByStId(2).st_id);
        Assert.Equal(new[] { 1, 4, 7, 10 }, LocalDataService.GetWeaponDyMaterials().Select(m => m.st_id));
        Assert.Equal(new[] { 1, 2, 3 }, LocalDataService.GetStMaterialByPart(1).Select(m => m.id));

        LocalDataService.DeleteDyMaterial(LocalDataService.GetDyMaterialByStId(91));
        Assert.Null(LocalDataService.GetDyMaterialByStId(91));
        Assert.Equal(4, LocalDataService.GetAllDyMaterials().Length);
    }
}
