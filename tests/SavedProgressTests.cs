/*
 * Checks that saved progress survives a relaunch, that the highest level reached never falls, and
 * that a reset goes back to level 1. Completed packs the completion of levels 1 to 6 into a string
 * of 0s and 1s.
 */
using UnityEngine;
using Xunit;

public class SavedProgressTests : GameTest
{
    static string Completed()
    {
        string done = string.Empty;
        for (int level = 1; level <= 6; level++)
        {
            done += GameData.Instance.isLevelComplete(level) ? "1" : "0";
        }
        return done;
    }

    [Fact]
    public void ProgressComesBackAfterARelaunch()
    {
        GameData data = GameData.Instance;
        Assert.True(data.isFirstRun());
        data.initGameData();
        Assert.True(data.FirstRunApp);
        // Levels 2 and 5 complete, so Completed reads "010010" after the reload.
        data.completeLevel(2, 1);
        data.completeLevel(5, 3);
        data.setMaxAvailableId(3);
        data.setAudioOn(false);

        // A relaunch: the engine starts again and reads the saved file back.
        string saved = Host.PersistentDataPath;
        // The reset wipes engine state but the saved folder is restored, so loadDatas reads the
        // same file back.
        Host.Reset();
        Host.PersistentDataPath = saved;
        data.loadDatas();
        Assert.False(data.isFirstRun());
        Assert.Equal("010010", Completed());
        Assert.Equal(3, data.MaxAvailableId);
        Assert.False(data.AudioOn);
        data.setAudioOn(true);
        // The reload reads true again, so setAudioOn saves at once.
        data.loadDatas();
        Assert.True(data.AudioOn);
    }

    [Fact]
    public void MaxLevelOnlyRises()
    {
        GameManager game = Singleton<GameManager>.Instance;
        game.SetMaxLevel(3);
        Assert.Equal(3, game.newLevelIndex);
        // Replaying level 1 saves it again (as its ending does), and a lower level reached is not new.
        GameData.Instance.setMaxAvailableId(1);
        game.SetMaxLevel(2);
        GameData.Instance.setMaxAvailableId(-1);
        GameData.Instance.loadDatas();
        Assert.Equal(3, GameData.Instance.MaxAvailableId);
        Assert.Equal(0, game.newLevelIndex);
        // levelClick has seven entries; with a maximum of 3 the first four are open.
        Assert.Equal(new[] { true, true, true, true, false, false, false }, game.levelClick);
    }

    [Fact]
    public void ResetLeavesOnlyTheFirstLevel()
    {
        GameManager game = Singleton<GameManager>.Instance;
        game.SetMaxLevel(6);
        game.curArrowIndex = 6;
        Assert.True(game.gameFinish);
        game.Reset();
        Assert.Equal(new[] { true, false, false, false, false, false, false }, game.levelClick);
        Assert.Equal("False 1 0", game.gameFinish + " " + game.curArrowIndex + " " + game.newLevelIndex);
        // The next Loading scene reads the saved maximum back.
        GameData.Instance.loadDatas();
        Assert.Equal(0, GameData.Instance.MaxAvailableId);

        // The map's reset saves level 1 as the current one.
        UnlockManager.currentLv = 4;
        // Level 4 is saved as current before the reset, so the 1 read back after Init comes from
        // ResetMapLevel.
        UnlockManager.instance.SaveCurrentlv();
        UnlockManager.instance.ResetMapLevel();
        UnlockManager.instance.Init();
        Assert.Equal(1, UnlockManager.currentLv);
    }
}
