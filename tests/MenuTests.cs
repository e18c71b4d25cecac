/*
 * Drives the menu, level selection, intro, level task, task result and shop scenes through
 * scripted player commands (taps, key presses, waits) passed to Do. It then checks scene names,
 * shown objects, UI text and saved PlayerPrefs values. Progress is seeded either in PlayerPrefs
 * through Unlock or on the LevelController singleton through Finish before a scene is loaded.
 * Within a test, the assertions run in order because each command acts on the scene the previous
 * one left. Several tests also change shared singletons and statics such as
 * LevelController.instance, SoundController.instance and Utility.GAME_PLAY.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>The menu, level, intro, task, result and shop scenes, played through the player.</summary>
public class MenuTests : Game
{
    static string TextOf(string name) => Find(name).GetComponent<Text>().text;
    static Button ButtonOf(string name) => Find(name).GetComponent<Button>();

    /// <summary>
    /// Marks levels 1 to upTo as unlocked by writing 1 under LEVEL_NUMBER + n, and stores upTo as
    /// the last unlocked level. For example, Unlock(2) writes the keys for levels 1 and 2 and sets
    /// LAST_UNLOCKED_LEVEL to 2. An upTo of 0 or less writes no level keys but still stores the
    /// value.
    /// </summary>
    static void Unlock(int upTo)
    {
        for (int n = 1; n <= upTo; n++) PlayerPrefs.SetInt(Utility.LEVEL_NUMBER + n, 1);
        PlayerPrefs.SetInt(Utility.LAST_UNLOCKED_LEVEL, upTo);
    }

    /// <summary>Leaves a task as GamePlay.CompleteTask does: the current task's result, then Task Complete.</summary>
    protected string Finish(int level, int task, string status, float percentage, float time)
    {
        // The level is 1-based, so level - 1 indexes allLevelObjective, while task is a 0-based
        // index into allTask. The status goes through UpdateTaskStatus, and the percentage and
        // time are then written straight onto the current task.
        var levels = LevelController.instance;
        levels.currentLevelObjective = LevelController.DeepCopy(levels.allLevelObjective[level - 1]);
        levels.taskCounter = task;
        levels.currentTask = levels.currentLevelObjective.allTask[task];
        levels.UpdateTaskStatus(status);
        levels.currentTask.percentageDone = percentage;
        levels.currentTask.timeTaken = time;
        // The result scene is loaded directly without any gameplay. The returned Do output is what
        // callers search for log lines such as HandleInterstitialClosed.
        SceneManagement.instance.LoadScene(Utility.TASK_COMPLETE);
        return Do("wait 4");
    }

    [Fact]
    public void SoundAndMusicToggleAndAreRestoredAtTheNextStart()
    {
        // The Setting panel must be opened before the Sound and Music buttons can be tapped.
        Do("tap Setting", "tap Sound", "tap Music");
        Assert.True(SoundController.instance.audioSourceForSounds.mute);
        Assert.True(SoundController.instance.backgroundaudio.mute);
        Assert.Equal("Sound Off", ButtonOf("Sound").image.sprite.name);
        // Restarting the player shows the muted state and button sprites being read back at
        // startup rather than surviving in memory.
        Player.Start();
        Assert.False(SoundController.instance.isSoundOn);
        Assert.True(SoundController.instance.buttonClick.mute);
        Assert.Equal("Sound Off", ButtonOf("Sound").image.sprite.name);
        Assert.Equal("Music Off", ButtonOf("Music").image.sprite.name);
        // A second Sound tap turns sound on again, and the stored Sound preference becomes 1.
        Do("tap Setting", "tap Sound");
        Assert.False(SoundController.instance.timerSound.mute);
        Assert.Equal(1, PlayerPrefs.GetInt(Utility.Sound));
    }

    [Fact]
    public void MainMenuButtonsAndTheQuitDialog()
    {
        Do("tap Play");
        Assert.Equal(Utility.LEVEL_SELECTION, Scene);
        Do("tap Back", "tap Shop");
        Assert.Equal(Utility.SHOP, Scene);
        // A Setting tap right after the one that opened the panel still leaves it shown; only the
        // tap after the one-second wait hides it.
        Do("tap Back", "tap Setting", "tap Setting");
        Assert.Equal(Utility.MAIN_MENU, Scene);
        Assert.True(Shown("SettingsPanel"));
        Do("wait 1", "tap Setting");
        Assert.False(Shown("SettingsPanel"));
        Assert.Contains("Open URL: market://details?id=", Do("tap Rate"));
        Assert.Contains("Open URL: market://search?q=", Do("tap MoreGames"));
        // Escape opens the quit dialog and pauses the game with timeScale 0; No closes it and
        // restores 1.
        Do("key escape");
        Assert.True(Shown("QuitCanvas"));
        Assert.Equal(0, Time.timeScale);
        Do("tap No");
        Assert.False(Shown("QuitCanvas"));
        Assert.Equal(1, Time.timeScale);
        Do("key escape", "tap Yes");
        Assert.True(Player.quit);
    }

    [Fact]
    public void LevelSelectionShowsProgressAndPages()
    {
        PlayerPrefs.SetInt(Utility.COIN, 120);
        // With 12 levels unlocked, 13 is the first locked level, and the Scissor marker sits under
        // the button of the last unlocked level.
        Unlock(12);
        Do("tap Play");
        Assert.Equal("120", TextOf("Coins"));
        Assert.False(Shown("Locked 12"));
        Assert.True(Shown("Locked 13"));
        Assert.Equal("12", Find("Scissor").transform.parent.name);
        var pages = (RectTransform)Find("Pages").transform;
        // Each page is 1920 wide, so an x of -1920 is the second page and -3840 the third and
        // last, where Right is disabled.
        Assert.Equal(-1920, pages.anchoredPosition.x);
        Do("tap Right", "wait 1");
        Assert.Equal(-3840, pages.anchoredPosition.x);
        Assert.False(ButtonOf("Right").interactable);
        Do("tap Left", "wait 1", "tap Left", "wait 1");
        Assert.Equal(0, pages.anchoredPosition.x);
        Assert.False(ButtonOf("Left").interactable);
        // Level selection is reloaded with Back and Play so that it redraws after UnlockAll or
        // LockAll changes the saved progress.
        Do("tap UnlockAll", "tap Back", "tap Play");
        Assert.False(Shown("Locked 25"));
        Assert.Equal("25", Find("Scissor").transform.parent.name);
        Do("tap LockAll", "tap Back", "tap Play");
        Assert.True(Shown("Locked 2"));
        Do("tap Shop");
        Assert.Equal(Utility.SHOP, Scene);
        Do("tap Back");
        Assert.Equal(Utility.LEVEL_SELECTION, Scene);
    }

    [Fact]
    public void LevelOnePlaysTheIntroAndALockedLevelCannotBeTapped()
    {
        Unlock(2);
        // Only level 1 goes through the intro animation scene, reaching the task screen after 4.5
        // seconds; level 2 opens its task screen directly.
        Do("tap Play", "tap 1");
        Assert.Equal(Utility.ANIMATION, Scene);
        Do("wait 4.5");
        Assert.Equal(Utility.LEVEL_TASK, Scene);
        Do("tap Back", "tap 2");
        Assert.Equal(Utility.LEVEL_TASK, Scene);
        Assert.Equal("Level : 02", TextOf("Level"));
        Do("tap Back");
        // Level 3 is locked, so the player reports that no active button exists and the scene
        // stays on level selection.
        Assert.Contains("no active button 3", Do("tap 3"));
        Assert.Equal(Utility.LEVEL_SELECTION, Scene);
    }

    [Fact]
    public void LevelTaskScreenListsTheTasksAndOpensTheChosenScene()
    {
        Unlock(4);
        Do("tap Play", "tap 4");
        Assert.Equal("Level : 04", TextOf("Level"));
        Assert.True(Shown("FullBeardShave") && Shown("LongBeardCut") && Shown("Glow FullBeardShave"));
        Assert.False(Shown("HairCut") || Shown("Done FullBeardShave"));
        // Completing the first task and pressing next moves the Done mark onto FullBeardShave and
        // the glow onto LongBeardCut after half a second.
        LevelController.instance.UpdateTaskStatus(Utility.COMPLETE);
        LevelController.instance.NextButtonClicked();
        Do("wait 0.5");
        Assert.True(Shown("Done FullBeardShave") && Shown("Glow LongBeardCut"));
        Do("tap Next");
        Assert.Equal("LongBeardcutWithRazor", Scene);
        // The 3.5-second wait lets the gameplay scene settle before Pause and Menu are used to
        // leave it.
        Do("wait 3.5", "tap Pause", "tap Menu", "tap Play", "tap 4", "tap Back");
        Assert.Equal(Utility.LEVEL_SELECTION, Scene);
    }

    [Fact]
    public void TaskCompleteCountsUpPaysAndGoesOn()
    {
        int closed = 0;
        // Counts interstitial close events, which shows the ad on the result screen was closed
        // exactly once.
        AdMob.instance.OnCloseIntestitial += () => closed++;
        // Level 1, task 0, full accuracy in 30 seconds, starting from 0 coins: the screen shows
        // 100 % and 00 : 30, and 10 coins are paid and saved.
        var output = Finish(1, 0, Utility.COMPLETE, 1, 30);
        Assert.Equal("Task Completed", TextOf("Status"));
        Assert.Equal("100 %", TextOf("Accuracy"));
        Assert.Equal("00 : 30", TextOf("Time"));
        Assert.Equal("10", TextOf("CoinAmount"));
        Assert.Equal(10, PlayerPrefs.GetInt(Utility.COIN));
        Assert.Contains("HandleInterstitialClosed", output);
        Assert.Equal(1, closed);
        Assert.Equal(1, Time.timeScale);
        // Next after this task returns to level selection with level 2 unlocked and recorded as
        // the last unlocked level.
        Do("tap Next");
        Assert.Equal(Utility.LEVEL_SELECTION, Scene);
        Assert.Equal(2, PlayerPrefs.GetInt(Utility.LAST_UNLOCKED_LEVEL));
        Assert.False(Shown("Locked 2"));
    }

    [Fact]
    public void TaskCompleteButtons()
    {
        // Level 3 has a further task, so Next goes back to its task screen with taskCounter
        // advanced to 1.
        Finish(3, 0, Utility.COMPLETE, 1, 20);
        Do("tap Next");
        Assert.Equal(Utility.LEVEL_TASK, Scene);
        Assert.Equal(1, LevelController.instance.taskCounter);

        // At 80 % the task still completes but pays 5 coins, and a Shop round trip returns to the
        // result screen.
        Finish(2, 0, Utility.COMPLETE, 0.8f, 20);
        Do("tap Shop", "tap Back");
        Assert.Equal(Utility.TASK_COMPLETE, Scene);
        Assert.Equal("80 %", TextOf("Accuracy"));
        Assert.Equal("5", TextOf("CoinAmount"));
        Assert.True(ButtonOf("Menu").interactable);
        Assert.Equal(20, PlayerPrefs.GetInt(Utility.COIN));
        // Replay loads the scene named in Utility.GAME_PLAY, which is set by hand here because no
        // gameplay scene ran.
        Utility.GAME_PLAY = "LongBeardcutWithRazor";
        Do("tap Replay");
        Assert.Equal("LongBeardcutWithRazor", Scene);

        // A failed task shows Coin lost, hides Next and takes 10 coins, bringing 20 down to 10.
        Finish(2, 0, Utility.FAILED, 0.3f, 20);
        Assert.Equal("Task Failed", TextOf("Status"));
        Assert.Equal("Coin lost", TextOf("CoinLabel"));
        Assert.False(Shown("Next"));
        Assert.Equal(10, PlayerPrefs.GetInt(Utility.COIN));
        // Two more losses would go to -10, but the total stays at 0, so the coin count does not go
        // below zero.
        Finish(2, 0, Utility.FAILED, 0.3f, 20);
        Finish(2, 0, Utility.FAILED, 0.3f, 20);
        Assert.Equal(0, PlayerPrefs.GetInt(Utility.COIN));
        Do("tap Menu");
        Assert.Equal(Utility.MAIN_MENU, Scene);
    }

    [Fact]
    public void TheLastTaskOfLevelTwentyFiveCongratulatesOnce()
    {
        // Level 25, task index 2, shows Congratulation the first time it is completed; a repeat
        // completion does not show it again.
        Finish(25, 2, Utility.COMPLETE, 1, 20);
        Assert.True(Shown("Congratulation"));
        Do("tap Ok");
        Assert.False(Shown("Congratulation"));
        Finish(25, 2, Utility.COMPLETE, 1, 20);
        Assert.False(Shown("Congratulation"));
    }

    [Fact]
    public void EarnedCoinPaysTheTaskOrLosesIt()
    {
        Finish(6, 0, Utility.COMPLETE, 1, 20);
        // EarnedCoin is checked on the live result screen against changes made to the current task
        // in place.
        var result = One<TaskComplete>();
        var task = LevelController.instance.currentTask;
        Assert.Equal(task.coinEarnedAmount, result.EarnedCoin());
        // Taking twice the allowed time, or finishing at 99 % within time, drops the pay to 5; a
        // failed status returns the task's amount negated.
        task.timeTaken = task.totalTime * 2;
        Assert.Equal(5, result.EarnedCoin());
        task.timeTaken = 20;
        task.percentageDone = 0.99f;
        Assert.Equal(5, result.EarnedCoin());
        task.status = Utility.FAILED;
        Assert.Equal(-task.coinEarnedAmount, result.EarnedCoin());
    }

    [Fact]
    public void ShopSellsPacksThroughTheStoreAndVideosForCoins()
    {
        // Without test payment the 200 pack shows the overlay for about a second and adds no
        // coins.
        Do("tap Shop", "tap Buy 200");
        Assert.True(Shown("Overlay"));
        Do("wait 1");
        Assert.False(Shown("Overlay"));
        Assert.Equal(0, PlayerPrefs.GetInt(Utility.COIN));
        // With paysForTest set, buying the 500 pack succeeds and the shop's coin label updates.
        UnityPurchasing.paysForTest = true;
        Do("tap Buy 500", "wait 1");
        Assert.Equal("500", TextOf("Coins"));
        // Each rewarded video adds 50 coins, whether started from the button or called directly:
        // 500 + 50 + 100 = 650.
        Do("tap WatchVideo");
        Assert.Equal(550, PlayerPrefs.GetInt(Utility.COIN));
        AdMob.instance.ShowRewardBasedVideo();
        AdMob.instance.ShowRewardBasedVideo();
        Assert.Equal(650, PlayerPrefs.GetInt(Utility.COIN));
        Assert.Contains("RestorePurchases FAIL. Not supported on this platform", Do("tap Restore"));
        Do("tap Right", "wait 1");
        Assert.False(ButtonOf("Right").interactable);
        Do("tap Back");
        Assert.Equal(Utility.MAIN_MENU, Scene);
    }

    [Fact]
    public void ShopBackReturnsWhereItWasOpened()
    {
        // The shop's Back button returns to whatever scene name is stored under LAST_STATE.
        foreach (var from in new[] { Utility.LEVEL_SELECTION, Utility.TASK_COMPLETE, Utility.MAIN_MENU })
        {
            PlayerPrefs.SetString(Utility.LAST_STATE, from);
            SceneManagement.instance.LoadScene(Utility.SHOP);
            Do("wait 0.5", "tap Back");
            Assert.Equal(from, Scene);
        }
    }

    [Fact]
    public void EverySceneChangeFadesOutAndInAndShowsTheBanner()
    {
        Assert.Contains("[banner shown]", Do("tap Play"));
        var fade = SceneManagement.instance.fadeImage;
        SceneManagement.instance.LoadScene(Utility.MAIN_MENU);
        // Samples the fade image's alpha over 60 frames while it is active. A maximum of 1 shows
        // it faded fully out, and being inactive at the end shows the fade back in finished.
        float darkest = 0;
        for (int i = 0; i < 60; i++)
        {
            Engine.Frame();
            if (fade.gameObject.activeSelf) darkest = System.Math.Max(darkest, fade.color.a);
        }
        Assert.Equal(Utility.MAIN_MENU, Scene);
        Assert.Equal(1, darkest);
        Assert.False(fade.gameObject.activeSelf);
    }

    [Fact]
    public void CheckLevelCompleteAndNextFollowTheTaskCounter()
    {
        var levels = LevelController.instance;
        PlayerPrefs.SetInt(Utility.LAST_UNLOCKED_LEVEL, 10);
        // Uses level 3 (index 2). Checking completion at task 0 must not unlock level 4.
        levels.currentLevelObjective = LevelController.DeepCopy(levels.allLevelObjective[2]);
        levels.taskCounter = 0;
        levels.CheckLevelComplete();
        Assert.Equal(0, PlayerPrefs.GetInt(Utility.LEVEL_NUMBER + 4));
        levels.NextButtonClicked();
        Assert.Equal(1, levels.taskCounter);
        Assert.Equal(TaskType.BeardWash, levels.currentTask.taskType);
        // At the last task, completion unlocks level 4. LAST_UNLOCKED_LEVEL stays 10 because it is
        // already higher.
        levels.CheckLevelComplete();
        Assert.Equal(1, PlayerPrefs.GetInt(Utility.LEVEL_NUMBER + 4));
        Assert.Equal(10, PlayerPrefs.GetInt(Utility.LAST_UNLOCKED_LEVEL));
        // Next past the last task resets taskCounter to 0 and returns to level selection after
        // half a second.
        levels.NextButtonClicked();
        Assert.Equal(0, levels.taskCounter);
        Do("wait 0.5");
        Assert.Equal(Utility.LEVEL_SELECTION, Scene);
    }

    [Fact]
    public void ShowTaskChoosesTheGameplayScene()
    {
        Unlock(2);
        Do("tap Play", "tap 2");
        var screen = One<LevelTask>();
        var levels = LevelController.instance;
        // Loads the given level, points taskCounter at its first task of that type and lets
        // ShowTask pick the scene. FindIndex gives -1 when the level has no such task, and
        // indexing allTask with -1 throws.
        string Choose(int level, TaskType type)
        {
            levels.currentLevelObjective = LevelController.DeepCopy(levels.allLevelObjective[level - 1]);
            levels.taskCounter = levels.currentLevelObjective.allTask.FindIndex(t => t.taskType == type);
            levels.currentTask = levels.currentLevelObjective.allTask[levels.taskCounter];
            screen.ShowTask();
            return Utility.GAME_PLAY;
        }
        // The same task type maps to different scenes depending on the level, for example
        // LongBeardCut at level 20 versus 12 versus 8.
        Assert.Equal("HairCutScissor", Choose(10, TaskType.HairCut));
        Assert.Equal("HairCutScissor", Choose(20, TaskType.HairCut));
        Assert.Equal("LongBeardcutWithRazor", Choose(20, TaskType.LongBeardCut));
        Assert.Equal("LongBeardCutwithScissor", Choose(12, TaskType.LongBeardCut));
        Assert.Equal("HairCut", Choose(22, TaskType.HairCut));
        Assert.Equal("LongBeardcutWithRazor", Choose(2, TaskType.LongBeardCut));
        Assert.Equal("BeardWash", Choose(24, TaskType.BeardWash));
        Assert.Equal("LongBeardCut", Choose(8, TaskType.LongBeardCut));
    }

    [Fact]
    public void LevelSelectionOpensOnThePageOfTheLastUnlockedLevel()
    {
        // Pairs of last unlocked level and expected page offset: levels up to 10 open on page 0,
        // 11 on -1920 and 21 on -3840. Right stays enabled except on the last page.
        foreach (var (last, page) in new[] { (10, 0), (11, -1920), (21, -3840) })
        {
            PlayerPrefs.SetInt(Utility.LAST_UNLOCKED_LEVEL, last);
            SceneManagement.instance.LoadScene(Utility.LEVEL_SELECTION);
            Do("wait 0.5");
            Assert.Equal(page, ((RectTransform)Find("Pages").transform).anchoredPosition.x);
            Assert.Equal(page != -3840, ButtonOf("Right").interactable);
        }
    }
}
