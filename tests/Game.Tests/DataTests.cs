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
        Assert.Equal(1, info.character);
        Assert.Equal("midium", info.resolution);
        Assert.True(info.music && !info.isSignUped);
        info.coin += 500;
        info.isSignUped = true;
        info.resolution = "a'b";
        LocalDataService.UpdatePlayerInfo(info);

        PlayerInfo again = LocalDataService.GetPlayerInfo();
        Assert.Equal(info.coin, again.coin);
        Assert.True(again.isSignUped);
        Assert.Equal("a'b", again.resolution);
        Assert.True(File.Exists(Path.Combine(dir, "dynamicdb.db")));
    }

    [Fact]
    public void GunsOfEveryCategoryAreComposedOfFourPartsAndOwnedGunsSave()
    {
        StGun[] stGuns = LocalDataService.GetAllStGuns();
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, stGuns.Select(g => g.gun).Distinct().OrderBy(g => g));
        Assert.All(stGuns, g => Assert.All(g.material.Split(','), m => Assert.NotNull(LocalDataService.GetStMaterialById(int.Parse(m)))));
        Assert.Contains(LocalDataService.GetStGunsByTypeAndQuality(5, 4), g => g.id == 11);

        LocalDataService.InsertDyGun(new DyGun { stgun_id = 11, level = 1 });
        DyGun dyGun = LocalDataService.GetLastDyGun();
        Assert.Equal(11, dyGun.stgun_id);
        dyGun.level = 4;
        LocalDataService.UpdateDyGun(dyGun);
        Assert.Equal(4, LocalDataService.GetDyGunById(dyGun.id).level);
        Assert.Equal(3, LocalDataService.GetAllDyGuns().Length);

        DyBullet bullet = LocalDataService.GetDyBulletById(11);
        bullet.count += 80;
        LocalDataService.UpdateDyBullet(bullet);
        Assert.Equal(180, LocalDataService.GetDyBulletById(11).count);
    }

    [Fact]
    public void RoleOneHoldsTheGunsAndEquipmentLevelsWithUpgradeRowsForEveryLevel()
    {
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, LocalDataService.GetAllStRoles().Select(r => r.id));
        DyRole role = LocalDataService.GetDyRoleByStId(1);
        Assert.True(role.unlock);
        Assert.Equal(1, LocalDataService.GetDyGunById(role.primarygun_id).stgun_id);
        role.equipment1 = 6;
        role.def = 22.5f;
        LocalDataService.UpdateDyRole(role);
        Assert.Equal(6, LocalDataService.GetDyRoleByStId(1).equipment1);
        Assert.Equal(22.5f, LocalDataService.GetDyRoleByStId(1).def);

        for (int part = 1; part <= 4; part++)
        {
            Assert.Equal(part, LocalDataService.GetStEquipmentById((part - 1) * 3 + 3).part);
            for (int level = 0; level <= 15; level++)
            {
                Assert.Equal(level * 100, LocalDataService.GetStUpgrade(part, level).price);
            }
        }
        Assert.Equal(1, LocalDataService.GetStUpgrade(1, 1).material91);
    }

    [Fact]
    public void MapsAndChapterRewardsReadAndProgressSaves()
    {
        StMap[] maps = LocalDataService.GetAllStMaps();
        Assert.True(maps.Length >= 10);
        Assert.Equal(new[] { 5, 6, 7, 8, 9 }, maps.Select(m => m.bossID).Where(b => b > 0));
        Assert.Equal(Enum.GetValues<Game_Type_Enum>(), maps.Select(m => m.gameType).Distinct().OrderBy(t => t));

        LocalDataService.InsertDyMap(new DyMap { id = 2, star = 0 });
        DyMap last = LocalDataService.GetLastDyMap();
        Assert.Equal(2, last.id);
        last.star = 3;
        LocalDataService.UpdateDyMap(last);
        Assert.Equal(new[] { 0, 3 }, LocalDataService.GetDyMapsByChapterId(1).Select(m => m.star));
        Assert.Empty(LocalDataService.GetDyMapsByChapterId(2));

        Assert.Equal("material,expcard,coin", LocalDataService.GetStChapterRewardById(1).rewardtype);
        DyChapterReward reward = LocalDataService.GetDyChapterRewardById(1);
        Assert.False(reward.gain);
        reward.gain = true;
        LocalDataService.UpdateDyChapterReward(reward);
        Assert.True(LocalDataService.GetDyChapterRewardById(1).gain);
    }

    [Fact]
    public void MaterialsAndExpCardsAreAddedUsedUpAndDeleted()
    {
        Assert.Null(LocalDataService.GetDyMaterialByStId(99));
        LocalDataService.InsertDyMaterial(new DyMaterial { st_id = 99, num = 2 });
        Assert.Equal(2, LocalDataService.GetDyMaterialByStId(99).num);
        Assert.DoesNotContain(LocalDataService.GetWeaponDyMaterials(), m => m.st_id > 90);
        Assert.Equal(3, LocalDataService.GetStMaterialByPart(1).Count);

        LocalDataService.DeleteDyMaterial(LocalDataService.GetDyMaterialByStId(91));
        Assert.Null(LocalDataService.GetDyMaterialByStId(91));
        Assert.Equal(5, LocalDataService.GetAllDyMaterials().Length);

        DyExpCard card = LocalDataService.GetDyExpCardByStId(3);
        card.count++;
        LocalDataService.UpdateDyExpCard(card);
        Assert.Equal(2, LocalDataService.GetDyExpCardByStId(3).count);
        LocalDataService.InsertDyExpCar(new DyExpCard { st_id = 4, count = 1 });
        LocalDataService.DeleteDyExpCard(LocalDataService.GetDyExpCardByStId(1));
        Assert.Equal(new[] { 3, 4 }, LocalDataService.GetAllDyExpCards().Select(c => c.st_id));
    }

    [Fact]
    public void TalkingIsFoundByMapAndPositionOrByIdsAndShownSaves()
    {
        Assert.Equal(new[] { 1, 2 }, LocalDataService.GetStTalkingsByMapIdAndPosition(1, 1).Select(t => t.id));
        Assert.Equal(new[] { 2, 3 }, LocalDataService.GetStTalkingsByMapIds(3, 4).Select(t => t.position));
        Assert.Empty(LocalDataService.GetStTalkingsByMapIdAndPosition(2, 1));

        Assert.Null(LocalDataService.GetDyTalkingByStId(6));
        LocalDataService.InsertDyTalking(new DyTalking { st_id = 6, shown = true });
        DyTalking shown = LocalDataService.GetDyTalkingByStId(6);
        Assert.True(shown.shown);
        shown.shown = false;
        LocalDataService.UpdateDyTalking(shown);
        Assert.False(LocalDataService.GetDyTalkingByStId(6).shown);
    }

    [Fact]
    public void PurchasesAndEnemiesRead()
    {
        DyPurchase[] purchases = LocalDataService.GetAllDyPurchases();
        Assert.Contains(purchases, p => p.gun_id > 0 && LocalDataService.GetStGunById(p.gun_id) != null);
        purchases[0].count = 7;
        LocalDataService.UpdateDyPurchase(purchases[0]);
        Assert.Equal(7, LocalDataService.GetAllDyPurchases()[0].count);

        for (int i = 1; i <= 19; i++)
        {
            Assert.Equal((Enemy_Drop_Type)1, LocalDataService.GetStEnemy(i).enemyDropType);
        }
        Assert.Null(LocalDataService.GetStEnemy(20));
    }
}
