/*
 * Drives the gameplay scenes through the player as a person would: opening a level's task, tapping
 * tools, dragging strokes over the beard and waiting out effects and timers. The Gameplay base
 * keeps the shared steps: Play unlocks the levels up to the one asked for, forces the chosen task
 * and waits past the intros, Stroke drags the selected tool down a column from its resting spot,
 * and ShaveGoatee uses those strokes to leave only the goatee. The tests check the beard pieces,
 * scene names, saved values and time scale that follow, including the score TaskCompleted gives
 * for a given beard.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Plays the gameplay scenes through the player: the tool rests at 960 940, strokes go down.</summary>
public abstract class Gameplay : Game
{
    protected static string TextOf(string name) => Find(name).GetComponent<Text>().text;
    protected static Button ButtonOf(string name) => Find(name).GetComponent<Button>();
    /// <summary>
    /// Pieces are the beard parent's children in index order; a column's pieces are six apart, as
    /// 0, 6, 12 and 18 under x 835.
    /// </summary>
    protected static GameObject Piece(int i) => GameManager.instance.beardParent.GetChild(i).gameObject;

    /// <summary>Opens a task of a level from the level's task screen, after the camera's intro.</summary>
    protected void Play(int level, int task = 0)
    {
        // Saves every level from 1 up to this one as unlocked, so its button on the level screen
        // can be tapped.
        for (int n = 1; n <= level; n++) PlayerPrefs.SetInt(Utility.LEVEL_NUMBER + n, 1);
        Do("tap Play", "tap " + level);
        // Level 1 needs 4.5 more seconds, for the camera intro named in the summary.
        if (level == 1) Do("wait 4.5");
        var levels = LevelController.instance;
        // The task index and task are set directly before ShowTask, so any task of the level can
        // be opened.
        levels.taskCounter = task;
        levels.currentTask = levels.currentLevelObjective.allTask[task];
        One<LevelTask>().ShowTask();
        Do("tap Next", "wait 3.5");
    }

    /// <summary>A downward stroke from the resting tool over the column at x, ending at y.</summary>
    protected string Stroke(int x, int y = 300) => Do("drag 960 940 " + x + " 780 " + x + " " + y, "wait 2");

    /// <summary>Shaves every piece but the goatee (14, 15, 20, 21) that the odd levels ask for.</summary>
    protected void ShaveGoatee()
    {
        Do("tap RAZOR_1");
        // Four full columns, then two strokes that stop at y 430, above the goatee's pieces.
        foreach (var x in new[] { 835, 885, 1035, 1085 }) Stroke(x);
        Stroke(935, 430);
        Stroke(985, 430);
    }

}

public class GameplayTests : Gameplay
{
    [Fact]
    public void ShavingAfterTheIntroScoresAgainstTheTarget()
    {
        Play(3);
        Assert.True(Shown("GamePlayPanel"));
        Assert.Equal("Level : 03", TextOf("Level"));
        Assert.Equal("FullBeardShave", Find("TaskImage").GetComponent<Image>().sprite.name);
        // The timer is expected to start just under a minute, as 00:5x.
        Assert.StartsWith("00:5", TextOf("Time"));
        // Done stays disabled until something has been shaved.
        Assert.False(ButtonOf("Done").interactable);
        Do("tap RAZOR_1", "drag 960 940 835 780 835 300");
        // One stroke down x 835 removes the column 0, 6, 12, 18 and no other piece, leaving 20 of
        // 24.
        Assert.DoesNotContain(new[] { 0, 6, 12, 18 }, i => Piece(i).activeSelf);
        Assert.True(Piece(1).activeSelf);
        Assert.Equal(20, GameManager.instance.currentBeard.Count);
        Assert.True(ButtonOf("Done").interactable);
        var fall = Find("BeardFallEffect(Clone)");
        Assert.True(fall.activeSelf);
        // The fall effect is expected to hide itself within 2.5 seconds.
        Do("wait 2.5");
        Assert.False(fall.activeSelf);
        foreach (var x in new[] { 885, 1035, 1085 }) Stroke(x);
        Stroke(935, 430);
        Stroke(985, 430);
        Do("tap Done", "wait 4");
        Assert.Equal(Utility.TASK_COMPLETE, Scene);
        Assert.Equal("Task Completed", TextOf("Status"));
        Assert.Equal("100 %", TextOf("Accuracy"));
    }

    [Fact]
    public void TrimmerAndBeardScissorShortenFullPieces()
    {
        // Scissor over x 835 and trimmer over x 885 should shorten both columns, four pieces each,
        // giving 8 Small while the pieces stay active.
        Play(12);
        Do("tap SCISSORFORBEARD");
        Stroke(835);
        Do("tap TRIMMER_1");
        Stroke(885);
        foreach (var i in new[] { 0, 1, 18, 19 })
        {
            Assert.True(Piece(i).activeSelf);
            Assert.Equal(BeardType.Small, Piece(i).GetComponent<Beard>().type);
            Assert.Equal("Beard Small", Piece(i).GetComponent<MeshRenderer>().material.name);
        }
        Assert.Equal(BeardType.Large, Piece(2).GetComponent<Beard>().type);
        Assert.Equal(8, GameManager.instance.currentBeard.Count(d => d.type == BeardType.Small));
        Do("tap Done", "wait 4");
        Assert.Equal("Task Failed", TextOf("Status"));
    }

    [Fact]
    public void TrimmerPassOverAShortPieceDoesNothing()
    {
        // Level 8 is expected to start with 4 Small pieces of 24; two trimmer passes over x 835
        // must show no fall effect and change neither count.
        Play(8);
        Do("tap TRIMMER_1");
        Stroke(835);
        Do("wait 2");
        Assert.False(Shown("BeardFallEffect(Clone)"));
        Stroke(835);
        Assert.False(Shown("BeardFallEffect(Clone)"));
        Assert.Equal(4, GameManager.instance.currentBeard.Count(d => d.type == BeardType.Small));
        Assert.Equal(24, GameManager.instance.currentBeard.Count);
    }

    [Fact]
    public void PauseZoomTurnFlipAndTimeUp()
    {
        Play(3);
        Do("tap Pause");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("PausePanel"));
        Do("tap Resume");
        Assert.Equal(1, Time.timeScale);
        // Two taps show the task overlay; after a second, one more tap hides it.
        Do("tap TaskPanel", "tap TaskPanel");
        Assert.True(Shown("TaskPanelOverlay"));
        Do("wait 1", "tap TaskPanel", "wait 1");
        Assert.False(Shown("TaskPanelOverlay"));
        Do("drag 500 800 700 800");
        // A 200 pixel drag to the right is expected to turn the camera 40 degrees.
        Assert.Equal(40, GameManager.instance.cameraPosition.transform.localEulerAngles.y, 3);
        // A double click on the resting tool flips its model by 180 degrees.
        Do("tap RAZOR_1", "click 960 940", "click 960 940");
        Assert.Equal(180, GameManager.instance.allTools[0].transform.GetChild(0).localEulerAngles.y);
        var timer = One<Timer>();
        // From 16 seconds left, 1.5 seconds of waiting should start the warning sound and the
        // TimeUp animation.
        timer.timeLeft = 16;
        Do("wait 1.5");
        Assert.True(SoundController.instance.timerSound.isPlaying);
        Assert.True(timer.timeUpAnim.GetBool("TimeUp"));
        timer.timeLeft = 0.5f;
        Do("wait 1");
        Assert.True(Shown("TimeUpPanel"));
        Assert.Equal(0, Time.timeScale);
        Do("tap TimeUp", "wait 4");
        Assert.Equal("Task Failed", TextOf("Status"));
        // Set by hand so Replay opens the FullBeardShave scene.
        Utility.GAME_PLAY = "FullBeardShave";
        Do("tap Replay", "wait 3.5", "tap Pause", "tap Restart");
        Assert.Equal("FullBeardShave", Scene);
        Do("wait 3.5", "tap Pause", "tap Menu");
        Assert.Equal(Utility.MAIN_MENU, Scene);
    }

    [Fact]
    public void LockedToolsAreBoughtWithCoins()
    {
        Play(3);
        Do("tap RAZOR_2");
        Assert.True(Shown("BuyPopUp RAZOR_2(Clone)"));
        Assert.Equal(0, Time.timeScale);
        Do("tap Buy");
        Assert.True(Shown("NotEnoughCoin"));
        Do("tap Close");
        Assert.Null(Find("BuyPopUp RAZOR_2(Clone)"));
        Assert.Equal(1, Time.timeScale);
        // With 150 coins the purchase leaves 50, so RAZOR_2 costs 100, and the lock icon goes.
        GameManager.instance.TotalCoin = 150;
        Do("tap RAZOR_2", "tap Buy");
        Assert.Equal(50, PlayerPrefs.GetInt(Utility.COIN));
        Assert.Equal(1, PlayerPrefs.GetInt("RAZOR_2"));
        Assert.False(Find("RAZOR_2").transform.Find("Lock").gameObject.activeSelf);
        Assert.Null(Find("BuyPopUp RAZOR_2(Clone)"));
        Do("tap RAZOR_2");
        Assert.True(GameManager.instance.allTools[1].activeSelf);

        // From a tool's popup the shop opens over the gameplay scene, which stays active and
        // paused; watching a video raises the coins from 50 to 100.
        Do("tap RAZOR_3", "tap Shop");
        Assert.Equal("FullBeardShave", Scene);
        Assert.NotNull(ShopController.instance);
        Assert.Equal(0, Time.timeScale);
        Do("tap WatchVideo", "tap Back");
        Assert.True(ShopController.instance == null);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("100", TextOf("Coins"));

        // Through Go To Shop the shop scene replaces gameplay, another video brings the coins to
        // 150, and Back leads to the main menu.
        Do("tap RAZOR_3", "tap Buy", "tap Go To Shop");
        Assert.Equal(Utility.SHOP, Scene);
        Do("tap WatchVideo", "tap Back");
        Assert.Equal(Utility.MAIN_MENU, Scene);
        Assert.Equal(150, PlayerPrefs.GetInt(Utility.COIN));
    }

    [Fact]
    public void ToolDetailsTakesThePurchaseOfItsOwnToolOnly()
    {
        Play(3);
        // Both tools are saved as bought, but only RAZOR_2's ToolDetails should unlock, since the
        // purchase names it alone.
        PlayerPrefs.SetInt("RAZOR_2", 1);
        PlayerPrefs.SetInt("RAZOR_3", 1);
        GameManager.instance.BuyTool("RAZOR_2");
        Assert.True(Find("RAZOR_2").GetComponent<ToolDetails>().isUnlocked);
        Assert.False(Find("RAZOR_3").GetComponent<ToolDetails>().isUnlocked);
    }

    [Fact]
    public void LevelOneTutorialWalksThroughTheControls()
    {
        Play(1);
        Assert.Equal("Tap To Check Your Task", TextOf("TutorialText"));
        Do("tap TaskPanel");
        Assert.Equal("Ok ! Got It", TextOf("TutorialText"));
        Do("wait 1", "tap TaskPanel");
        Assert.Equal("Swipe To Rotate The Face", TextOf("TutorialText"));
        // Pause stays off while the tutorial runs and comes back after the flip step.
        Assert.False(ButtonOf("Pause").interactable);
        Do("wait 1", "drag 500 800 700 800");
        Assert.Equal("Take Your Tool", TextOf("TutorialText"));
        Do("tap RAZOR_1");
        Assert.Equal("Drag The Razor To Shave", TextOf("TutorialText"));
        Stroke(835);
        Assert.Equal("Double Tap On The Razor To Flip", TextOf("TutorialText"));
        Do("click 960 940", "click 960 940");
        Assert.Equal("", TextOf("TutorialText"));
        Assert.True(ButtonOf("Pause").interactable);
        Do("wait 6.5");
        Assert.Equal("Finish Your Task Before Time's Up", TextOf("TutorialText"));
        Do("wait 7");
        Assert.False(Shown("TutorialPanel"));
        Assert.True(ButtonOf("Pause").interactable && ButtonOf("Done").interactable);
    }

    [Fact]
    public void TheCustomerChangesAfterLevelOne()
    {
        // A face saved as next should be used on level 3, and the saved value should then change.
        PlayerPrefs.SetInt(Utility.NEXT_FACE, 2);
        Play(3);
        Assert.Equal("Face 2", Find("Face").GetComponent<Renderer>().material.name);
        Assert.NotEqual(2, PlayerPrefs.GetInt(Utility.NEXT_FACE));
        Assert.True(Shown("NewsPaperMan"));
        var cloth = One<Cloth>();
        Assert.Contains(cloth.mat.color, cloth.allcolor);
        var eyes = (SkinnedMeshRenderer)One<Face>().eyeRederer;
        float widest = 0;
        // Runs 400 frames and keeps the largest weight of eyes blend shape 0, which must pass 100
        // at some point.
        for (int i = 0; i < 400; i++, Engine.Frame()) widest = System.Math.Max(widest, eyes.weights[0]);
        Assert.True(widest > 100);
        Do("tap Pause", "tap Menu");
        Play(5);
        Assert.False(Shown("NewsPaperMan"));
        Do("tap Pause", "tap Menu");
        // On level 1 the customer is Face 1 whatever face is saved as next.
        PlayerPrefs.SetInt(Utility.NEXT_FACE, 3);
        Play(1);
        Assert.Equal("Face 1", Find("Face").GetComponent<Renderer>().material.name);
    }

    [Fact]
    public void TaskCompletedScoresTheBeardLeftAgainstTheTarget()
    {
        Play(3);
        var manager = GameManager.instance;
        var task = LevelController.instance.currentTask;
        // Replaces the beard left with Large pieces of the given indexes, scores it, and returns
        // the task's percentage.
        float Score(params int[] left)
        {
            manager.currentBeard = left.Select(i => new BeardDetails(i.ToString(), "1")).ToList();
            manager.TaskCompleted();
            return task.percentageDone;
        }
        var goatee = new[] { 14, 15, 20, 21 };
        Assert.Equal(0, Score(Enumerable.Range(0, 24).ToArray()));
        Assert.Equal(0, Score(0, 1));
        Assert.Equal(0, Score(14));
        // With the four goatee pieces kept, six extra pieces still score 0.75 and complete; a
        // seventh drops below 0.75 and fails.
        Assert.Equal(0.75f, Score(goatee.Concat(new[] { 0, 1, 2, 3, 4, 5 }).ToArray()));
        Assert.Equal(Utility.COMPLETE, task.status);
        Assert.True(Score(goatee.Concat(new[] { 0, 1, 2, 3, 4, 5, 6 }).ToArray()) < 0.75f);
        Assert.Equal(Utility.FAILED, task.status);
        Assert.Equal(1, Score(goatee));
        Assert.Equal("Beard_Style_1", PlayerPrefs.GetString(Utility.LAST_BEARD_STYLE));
        // The scored beard list is the same object handed to the beard wash.
        Assert.Same(manager.currentBeard, LevelController.instance.currentBeardForBeardWash);
    }

    [Fact]
    public void OnlyDownwardStrokesCount()
    {
        Play(3);
        Do("tap RAZOR_1");
        var razor = One<Razor>();
        bool Move(float y)
        {
            // Puts the pointer at this height and makes the razor check it as one frame's move.
            Input.mousePosition = new Vector3(900, y, 0);
            razor.CheckRaycastMouse();
            return razor.canDetectCollision;
        }
        Move(500);
        // From 500 to 490 is downward and counts; back up to 495, and staying at 495, do not.
        Assert.True(Move(490));
        Assert.False(Move(495));
        Assert.False(Move(495));
        // With this flag cleared, the upward move to 600 is expected to count.
        razor.canEraseFromUpSide = false;
        Assert.True(Move(600));
    }
}
