/*
 * Tests GameDataManager's table loading, its fallback for unknown keys and supply counting, and
 * GameDataSingleton's settings, per-run counters, high-score slots, story progress and bullet
 * reset. Each singleton test deletes all PlayerPrefs first, so values start from their defaults.
 * Restart adds a new component on a fresh GameObject, which reads the preferences again as a new
 * game start would. Data written through Singleton<GameDataSingleton>.Instance is therefore only
 * checked after a Restart, or with direct PlayerPrefs reads.
 */
using System.Linq;
using GameDataEditor;
using UnityEngine;
using Xunit;

// The engine stand-in keeps one scene and one set of preferences, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameDataManagerTests
{
    readonly GameDataManager data;

    public GameDataManagerTests()
    {
        PlayerLoop.Clear();
        // Every test gets the manager of a freshly built Scene, so supply counts start from zero.
        data = new Scene().gameDataManager;
    }

    [Fact]
    public void AwakeLoadsEachTableInKeyOrderAndThePickupScores()
    {
        // The tables hold 11 small, 10 middle, 8 boss and 3 tower entries, and each key reads back
        // its own entry.
        for (int i = 1; i <= 11; i++)
        {
            Assert.Equal("smallplane" + i, data.getSmallEnemyData("smallplane" + i).Key);
        }
        for (int i = 1; i <= 10; i++)
        {
            Assert.Equal("middleplane" + i, data.getMiddleEnemyData("middleplane" + i).Key);
        }
        for (int i = 1; i <= 8; i++)
        {
            Assert.Equal("boss" + i, data.getBossEnemyData("boss" + i).Key);
        }
        for (int i = 1; i <= 3; i++)
        {
            Assert.Equal("Tower" + i, data.getTowerEnemyData("Tower" + i).Key);
        }
        Assert.Equal(new[] { 10, 20, 50, 1000, 500, 200 },
            new[] { data.Gem1Score, data.Gem2Score, data.Gem3Score, data.LifeScore, data.BombScore, data.BulletScore });
    }

    [Fact]
    public void AnUnknownKeyReadsTheFirstEntry()
    {
        // A wrong name, an empty string, a number past the last boss and a key in the wrong case
        // all return the table's first entry.
        Assert.Equal(GDEItemKeys.SmallEnemy_smallplane1, data.getSmallEnemyData("S1").Key);
        Assert.Equal(GDEItemKeys.MiddleEnemy_middleplane1, data.getMiddleEnemyData("").Key);
        Assert.Equal(GDEItemKeys.BossEnemy_boss1, data.getBossEnemyData("boss9").Key);
        Assert.Equal(GDEItemKeys.TwoerEnemy_Tower1, data.getTowerEnemyData("tower2").Key);
    }

    [Fact]
    public void GemsAndBulletsAreCountedAndOtherSuppliesReadZero()
    {
        // Gem1 is added twice and so counts 2. Life and Bomb are added but still read 0.
        foreach (SupplyType supply in new[] { SupplyType.Gem1, SupplyType.Gem1, SupplyType.Gem2, SupplyType.Gem3, SupplyType.Bullet, SupplyType.Life, SupplyType.Bomb })
        {
            data.AddSuppleCount(supply);
        }
        Assert.Equal(new[] { 2, 1, 1, 0, 0, 1 }, new[] { SupplyType.Gem1, SupplyType.Gem2, SupplyType.Gem3, SupplyType.Life, SupplyType.Bomb, SupplyType.Bullet }
            .Select(data.getSuppleCount));
    }
}

public class GameDataSingletonTests
{
    public GameDataSingletonTests()
    {
        PlayerLoop.Clear();
        PlayerPrefs.DeleteAll();
    }

    // A new instance wakes and reads the preferences, as the game does on its next start.
    static GameDataSingleton Restart()
    {
        return new GameObject("GameDataSingleton").AddComponent<GameDataSingleton>();
    }

    [Fact]
    public void SettingsHaveTheirDefaults()
    {
        GameDataSingleton game = Restart();
        Assert.Equal(1f, game.getMusicVolume());
        Assert.Equal(1f, game.getEfxVolume());
        // Difficulty stage starts at 1 while plane selector and hand start at 0.
        Assert.Equal(1, game.getDifficultyStage());
        Assert.Equal(0, game.getPlaneSeletorStage());
        Assert.True(game.getTutorialToggle());
        Assert.False(game.getTiltCtrlToggle());
        Assert.False(game.getAutoBombToggle());
        Assert.Equal(0, game.getLeftRightHand());
    }

    [Fact]
    public void SettingsAreKeptInThePreferencesAndClamped()
    {
        GameDataSingleton game = Singleton<GameDataSingleton>.Instance;
        game.setMusicVolume(0.25f);
        game.setEfxVolume(0.5f);
        // Stage 5 reads back as 2, selector 3 as 2, and hand 4 as 1 after a Restart.
        game.setDifficultyStage(5);
        game.setPlaneSelectorStage(3);
        game.setTutorialToggle(false);
        game.setTiltCtrlToggle(true);
        game.setAutoBombToggle(true);
        game.setLeftRightHand(4);

        game = Restart();
        Assert.Equal(0.25f, game.getMusicVolume());
        Assert.Equal(0.5f, game.getEfxVolume());
        Assert.Equal(2, game.getDifficultyStage());
        Assert.Equal(2, game.getPlaneSeletorStage());
        Assert.False(game.getTutorialToggle());
        Assert.True(game.getTiltCtrlToggle());
        Assert.True(game.getAutoBombToggle());
        Assert.Equal(1, game.getLeftRightHand());
    }

    [Fact]
    public void ScoreLivesBombsAndContinuesResetForANewRun()
    {
        GameDataSingleton game = Singleton<GameDataSingleton>.Instance;
        // Resetting first gives a known start of score 0, 3 lives, 3 bombs and 2 continues. Then
        // 100 + 250 = 350, 3 - 1 = 2 lives, 3 - 2 = 1 bomb, 2 - 1 = 1 continue.
        game.resetPlayScenesData();
        game.AddScore(100);
        game.AddScore(250);
        game.reducePlayerLife();
        game.reduceBombCount();
        game.reduceBombCount();
        game.reduceContinueTimes();
        Assert.Equal(new[] { 350, 2, 1, 1 }, new[] { game.getTotalScore(), game.getPlayerLife(), game.getBombCount(), game.getContinueTimes() });

        game.resetPlayScenesData();
        Assert.Equal(new[] { 0, 3, 3, 2 }, new[] { game.getTotalScore(), game.getPlayerLife(), game.getBombCount(), game.getContinueTimes() });
    }

    [Fact]
    public void HighScoresAreReadOnAwakeAndABetterScoreReplacesTheLowestSlot()
    {
        // Each slot is saved as "score,level,date" under the difficulty name plus "score" plus the
        // slot index. There are 12 slots, and slots with no saved entry read as score 0.
        PlayerPrefs.SetString("easyscore0", "900,1-8,26.12.01");
        PlayerPrefs.SetString("easyscore5", "400,1-3,26.12.02");
        GameDataSingleton game = Restart();
        Assert.Equal(12, game.getHighScoreByDifficult(Level_Difficult.Easy).Count);
        Assert.Equal(400, game.getHighScoreByDifficult(Level_Difficult.Easy)[5].score);
        Assert.Equal(900, game.getTopHightScoreByDifficult(Level_Difficult.Easy));
        // A difficulty with no saved scores has a top score of 0.
        Assert.Equal(0, game.getTopHightScoreByDifficult(Level_Difficult.Hard));

        // Ties for the lowest go to the last slot, and only that slot is saved.
        HightScore better = new HightScore { score = 500, leveltolevel = "1-4", date = "26.12.13" };
        // Ten slots hold score 0, so 500 goes into slot 11, the last of them. easyscore10 is left
        // unwritten.
        game.setHighScoreByDifficult(Level_Difficult.Easy, better);
        Assert.Same(better, game.getHighScoreByDifficult(Level_Difficult.Easy)[11]);
        Assert.Equal("500,1-4,26.12.13", PlayerPrefs.GetString("easyscore11", null));
        Assert.Null(PlayerPrefs.GetString("easyscore10", null));

        // A score that does not beat the lowest is dropped.
        game.setHighScoreByDifficult(Level_Difficult.Easy, new HightScore { score = 0, leveltolevel = "1-1", date = "26.12.13" });
        // The scores above zero stay in slot order: 900, 400, then the new 500.
        Assert.Equal(new[] { 900, 400, 500 }, game.getHighScoreByDifficult(Level_Difficult.Easy).Where(h => h.score > 0).Select(h => h.score));

        foreach (string difficulty in new[] { "normal", "hard" })
        {
            game.setHighScoreByDifficult(difficulty == "normal" ? Level_Difficult.Normal : Level_Difficult.Hard, better);
            Assert.Equal("500,1-4,26.12.13", PlayerPrefs.GetString(difficulty + "score11", null));
        }
        // Hard's slot 11 was saved, so a fresh instance reads 500 as Hard's top score.
        Assert.Equal(500, Restart().getTopHightScoreByDifficult(Level_Difficult.Hard));
    }

    [Fact]
    public void StoryProgressIsKeptPerDifficultyUpToLevelEight()
    {
        GameDataSingleton game = Singleton<GameDataSingleton>.Instance;
        // Story progress starts at level 1.
        Assert.Equal(1, game.getLevelData(Level_Difficult.Normal));
        game.setLevelData(Level_Difficult.Easy, 3);
        game.setLevelData(Level_Difficult.Normal, 8);
        // Setting 9 after 8 leaves Normal at 8. Each difficulty keeps its own level.
        game.setLevelData(Level_Difficult.Normal, 9);
        game.setLevelData(Level_Difficult.Hard, 5);
        Assert.Equal(new[] { 3, 8, 5 }, new[] { Level_Difficult.Easy, Level_Difficult.Normal, Level_Difficult.Hard }.Select(game.getLevelData));
    }

    [Fact]
    public void ResetBulletGoesBackToTheChosenTypeAtLevelZero()
    {
        GameDataSingleton game = Singleton<GameDataSingleton>.Instance;
        game.setSelectBulletType((Bullet_type)2);
        game.setBulletLevel(3);
        // The reset keeps the chosen type and sets the level to 0.
        game.resetBullet();
        Assert.Equal((Bullet_type)2, game.getSelectBulletType());
        Assert.Equal(0, game.getBulletLevel());
    }
}
