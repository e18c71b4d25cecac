/*
 * Plays the beard wash and haircut scenes, partly through strokes and taps and partly through
 * direct calls on ToolController and HairToolController. ActiveToolIndex counts the steps passed,
 * and the tests check when it advances and how it feeds the score. Wash opens a wash task as if a
 * shave had left only the named beard pieces. Hit fakes tool collisions on the first count drops
 * or hairs without any strokes. Steps lists the wash tools in their order.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The beard wash and haircut scenes, played through the player.</summary>
public class WashAndHairTests : Gameplay
{
    /// <summary>Opens the wash task of a level as if its shave had left the pieces named.</summary>
    void Wash(int level, params int[] left)
    {
        // The piece names are the numbers as strings, each paired with "1". The wash task index is
        // looked up in the level, and FindIndex gives -1 when the level has no wash task.
        PlayerPrefs.SetString(Utility.LAST_BEARD_STYLE, "Beard_Style_1");
        LevelController.instance.currentBeardForBeardWash = left.Select(i => new BeardDetails(i.ToString(), "1")).ToList();
        var task = LevelController.instance.allLevelObjective[level - 1].allTask.FindIndex(t => t.taskType == TaskType.BeardWash);
        Play(level, task);
    }

    static List<string> Steps() => ToolController.instance.uiTools.Select(t => t.name).ToList();
    static Transform Drops => ToolController.instance.allbeardparent.transform;
    static Transform Hairs => HairToolController.instance.allShortHairParent.transform;

    /// <summary>
    /// Touches children 0 to count - 1 of the drop or hair parent, in order, with the matching
    /// controller. A count larger than the child count throws.
    /// </summary>
    static void Hit(int count, bool wash = true)
    {
        var parent = wash ? Drops : Hairs;
        for (int i = 0; i < count; i++)
            if (wash) ToolController.instance.ToolCollide(parent.GetChild(i).gameObject);
            else HairToolController.instance.ToolCollide(parent.GetChild(i).gameObject);
    }

    [Fact]
    public void WashAfterAPassedShaveRestoresTheBeardAndStepsThroughTheTools()
    {
        Play(3);
        ShaveGoatee();
        // Finishing the shave and pressing Next twice walks through the result and task screens
        // into the wash scene.
        Do("tap Done", "wait 4", "tap Next", "tap Next", "wait 3.5");
        Assert.Equal("BeardWash", Scene);
        Assert.False(Shown("NewsPaperMan"));
        var beard = GameManager.instance.beardParent;
        Assert.Equal("Beard_Style_1(Clone)", beard.name);
        // Only the pieces the shave left (14, 15, 20 and 21) stay active on the restored beard.
        Assert.Equal(new[] { "14", "15", "20", "21" }, beard.Cast<Transform>().Where(p => p.gameObject.activeSelf).Select(p => p.name));
        Assert.Equal("Beard Beard_Style_1", beard.GetChild(14).GetComponent<MeshRenderer>().material.name);
        Assert.Equal(new[] { "SHOWER", "SHAVING_LOTION" }, Steps());
        Assert.True(Shown("SHOWER") && !Shown("SHAVING_LOTION"));
        Do("tap SHOWER");
        // One stroke is not enough to pass the first step; after four strokes more than nine drops
        // are shown and the tool advances.
        Stroke(885);
        Assert.Equal(0, ToolController.instance.ActiveToolIndex);
        foreach (var x in new[] { 935, 985, 1035 }) Stroke(x);
        Assert.True(Drops.Cast<Transform>().Count(d => d.GetComponent<Renderer>().enabled) > 9);
        Assert.Equal(1, ToolController.instance.ActiveToolIndex);
        Assert.True(Shown("SHAVING_LOTION") && !Shown("SHOWER"));
        Do("tap SHAVING_LOTION");
        foreach (var x in new[] { 885, 935, 985, 1035 }) Stroke(x);
        Assert.Equal(2, ToolController.instance.ActiveToolIndex);
        Do("wait 5.5");
        Assert.Equal(Utility.TASK_COMPLETE, Scene);
        Assert.Equal("Task Completed", TextOf("Status"));
        Assert.Equal("100 %", TextOf("Accuracy"));
    }

    [Fact]
    public void WashtoolDropsToolsAndEachStepNeedsOverThreeQuartersOfTheDrops()
    {
        Wash(6, 1, 2);
        Assert.Equal(new[] { "SHOWER", "SHAVING_LOTION", "TOWEL" }, Steps());
        Assert.Equal(new[] { "1", "2" }, GameManager.instance.beardParent.Cast<Transform>().Where(p => p.gameObject.activeSelf).Select(p => p.name));
        Do("tap Pause", "tap Menu");
        Wash(15);
        Assert.Equal(new[] { "SHOWER", "TOWEL" }, Steps());
        Do("tap Pause", "tap Menu");
        Wash(13);
        Assert.Equal(4, Steps().Count);
        // All drops are made visible first so that the hit counts alone decide whether the step
        // passes.
        foreach (Transform drop in Drops) drop.GetComponent<Renderer>().enabled = true;
        // Nine hits leave the index at 0 and ten advance it. Deselecting the tool is what triggers
        // the check.
        Hit(9);
        ToolController.instance.OnDeselectTool();
        Assert.Equal(0, ToolController.instance.ActiveToolIndex);
        Hit(10);
        ToolController.instance.OnDeselectTool();
        Assert.Equal(1, ToolController.instance.ActiveToolIndex);
        // Passing a step re-enables the drops' colliders and renderers for the next tool. A pass
        // at index 2 instead leaves every drop hidden.
        Assert.True(Drops.GetChild(11).GetComponent<Collider>().enabled);
        Assert.True(Drops.GetChild(0).GetComponent<Renderer>().enabled);
        ToolController.instance.ActiveToolIndex = 2;
        Hit(10);
        ToolController.instance.OnDeselectTool();
        Assert.DoesNotContain(Drops.Cast<Transform>(), d => d.GetComponent<Renderer>().enabled);
    }

    [Fact]
    public void WashScoreCountsTheStepsDone()
    {
        Wash(13);
        // The score is the index over the step count: 3 of 4 gives 0.75 and fails, while 4 of 4
        // gives 1 and completes.
        ToolController.instance.ActiveToolIndex = 3;
        GameManager.instance.TaskCompleted();
        Assert.Equal(0.75f, LevelController.instance.currentTask.percentageDone);
        Assert.Equal(Utility.FAILED, LevelController.instance.currentTask.status);
        ToolController.instance.ActiveToolIndex = 4;
        GameManager.instance.TaskCompleted();
        Assert.Equal(1, LevelController.instance.currentTask.percentageDone);
        Assert.Equal(Utility.COMPLETE, LevelController.instance.currentTask.status);
    }

    [Fact]
    public void HaircutCombsThenCutsAndScoresBothHalves()
    {
        // The 60 coins let the Buy tap pay for the scissor before it is tapped again.
        PlayerPrefs.SetInt(Utility.COIN, 60);
        Play(7);
        Assert.Equal("Hair_2(Clone)", GameManager.instance.beardParent.name);
        Assert.True(Shown("COMB_1") && !Shown("SCISSOR"));
        Do("tap COMB_1");
        // Combing reveals hairs along the stroke: four strokes show the first hair but not the
        // fifth, and the fifth stroke switches to the scissor.
        foreach (var x in new[] { 860, 910, 960, 1010 }) Stroke(x, 600);
        Assert.True(Hairs.GetChild(0).GetComponent<MeshRenderer>().enabled);
        Assert.False(Hairs.GetChild(4).GetComponent<MeshRenderer>().enabled);
        Assert.Equal(0, HairToolController.instance.ActiveToolIndex);
        Stroke(1060, 600);
        Assert.Equal(1, HairToolController.instance.ActiveToolIndex);
        Assert.True(Shown("SCISSOR") && !Shown("COMB_1"));
        Do("tap SCISSOR", "tap Buy", "tap SCISSOR");
        // Scissor strokes remove only the hairs they cross, which gives 80 % accuracy.
        foreach (var x in new[] { 860, 910, 960 }) Stroke(x, 600);
        Assert.False(Hairs.GetChild(0).gameObject.activeSelf);
        Assert.True(Hairs.GetChild(4).gameObject.activeSelf);
        Do("tap Done", "wait 4");
        Assert.Equal("Task Completed", TextOf("Status"));
        Assert.Equal("80 %", TextOf("Accuracy"));
        // Level 10 is unlocked by hand to show that its haircut uses the HairCutScissor scene and
        // Hair_1.
        PlayerPrefs.SetInt(Utility.LEVEL_NUMBER + 10, 1);
        Do("tap Menu", "tap Play", "tap 10", "tap Next", "wait 3.5");
        Assert.Equal("HairCutScissor", Scene);
        Assert.Equal("Hair_1(Clone)", GameManager.instance.beardParent.name);
    }

    [Fact]
    public void HairToolsChangeOnlyFromTheCombAndPastNinetyPercent()
    {
        Play(5);
        var hair = HairToolController.instance;
        // Thirteen hits score 13/30 and keep the comb. The fourteen-hit pass moves to the scissor
        // and re-enables hair colliders.
        Hit(13, false);
        hair.OnDeselectTool();
        Assert.Equal(0, hair.ActiveToolIndex);
        Assert.Equal(13 / 30f, hair.CalculatingResult(), 3);
        Hit(14, false);
        hair.OnDeselectTool();
        Assert.Equal(1, hair.ActiveToolIndex);
        Assert.True(Hairs.GetChild(0).GetComponent<Collider>().enabled);
        // On the scissor, further passes do not change the tool, and the result reaches 1.
        Hit(15, false);
        hair.OnDeselectTool();
        Assert.Equal(1, hair.ActiveToolIndex);
        Assert.Equal(1, hair.CalculatingResult());
    }

    [Fact]
    public void HaircutPassesAtThreeQuarters()
    {
        Play(5);
        // With the scissor active, seven hits fail the task and eight complete it.
        HairToolController.instance.ActiveToolIndex = 1;
        Hit(7, false);
        One<GamePlay>().CompleteTask();
        Assert.Equal(Utility.FAILED, LevelController.instance.currentTask.status);
        Do("wait 4", "tap Replay", "wait 3.5");
        HairToolController.instance.ActiveToolIndex = 1;
        Hit(8, false);
        One<GamePlay>().CompleteTask();
        Assert.Equal(Utility.COMPLETE, LevelController.instance.currentTask.status);
    }
}
