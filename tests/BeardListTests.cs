/*
 * Checks the editor helpers on the scene's beard after level 3 is shaved down to the goatee, then
 * the beard-list rules that scoring uses: reading name-type lines from a text asset, parsing a
 * type by name or by number, and matching and subtracting lists by both name and type. The editor
 * tests go through the Gameplay base and share the file Beard_Style_1.txt in the working folder,
 * so they delete it before and after.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The editor helpers, run on the scene's beard after a shave to the goatee.</summary>
public class EditorHelperTests : Gameplay
{
    Transform Shaved()
    {
        // Deleted first so the first ReadAllBeard always finds no file and writes one.
        File.Delete("Beard_Style_1.txt");
        Play(3);
        ShaveGoatee();
        return GameManager.instance.beardParent;
    }

    [Fact]
    public void ReadAllBeardWritesThePiecesLeftAndLeavesAnExistingFile()
    {
        Shaved();
        // FlipObjectState swaps the pieces' active states, so the second read sees the 20 shaved
        // pieces, yet the file must still hold the four goatee lines from the first.
        Do("editor ReadAllBeard", "editor FlipObjectState", "editor ReadAllBeard");
        Assert.Equal("14-1\n15-1\n20-1\n21-1\n", File.ReadAllText("Beard_Style_1.txt"));
        // Split on '\n' leaves an empty last element after the final break, hence the minus one.
        Assert.Equal(20, One<GenerateTextFile>().data.Split('\n').Length - 1);
        File.Delete("Beard_Style_1.txt");
    }

    [Fact]
    public void EditingHelpersFlipTurnSmallAndNumberThePieces()
    {
        var beard = Shaved();
        Do("editor FlipObjectState");
        Assert.False(beard.GetChild(14).gameObject.activeSelf);
        Assert.True(beard.GetChild(0).gameObject.activeSelf);
        Do("editor ActivateAndChangeMaterial");
        Assert.True(beard.GetChild(14).gameObject.activeSelf);
        Assert.Equal("Beard Small", beard.GetChild(14).GetComponent<MeshRenderer>().material.name);
        Assert.Equal(BeardType.Small, beard.GetChild(14).GetComponent<Hair>().type);
        Assert.Equal(BeardType.Large, beard.GetChild(0).GetComponent<Hair>().type);
        // Renamed by hand so RenameAllChild is seen to name the piece by its index.
        beard.GetChild(3).name = "x";
        Do("editor RenameAllChild");
        Assert.Equal("3", beard.GetChild(3).name);
        Assert.Contains("no editor helper ToString", Do("editor ToString"));
    }
}

/// <summary>The beard-list rules that gameplay scoring rests on.</summary>
public class BeardListTests
{
    /// <summary>
    /// Each entry is "name-type", split on the dash.
    /// </summary>
    static List<BeardDetails> List(params string[] entries) => entries.Select(e => new BeardDetails(e.Split('-')[0], e.Split('-')[1])).ToList();
    static string[] Text(List<BeardDetails> list) => list.Select(d => d.name + "-" + (int)d.type).ToArray();

    [Fact]
    public void ReadFileAndStoreDataReadsEveryLineBeforeTheLastBreak()
    {
        var inactive = new GameObject("GameManager");
        inactive.SetActive(false);
        var manager = inactive.AddComponent<GameManager>();
        Assert.Equal(new[] { "3-1", "4-0" }, Text(manager.ReadFileAndStoreData(new TextAsset { text = "3-1\n4-0\n" })));
        // A last line with no break after it is dropped, and an entry without a dash throws.
        Assert.Equal(new[] { "3-1" }, Text(manager.ReadFileAndStoreData(new TextAsset { text = "3-1\n4-0" })));
        Assert.Empty(manager.ReadFileAndStoreData(new TextAsset { text = "" }));
        Assert.Throws<IndexOutOfRangeException>(() => manager.ReadFileAndStoreData(new TextAsset { text = "3-1\n5\n" }));
    }

    [Fact]
    public void BeardDetailsReadsTheTypeAsANameOrANumber()
    {
        Assert.Equal(BeardType.Large, new BeardDetails("a", "large").type);
        Assert.Equal(BeardType.Small, new BeardDetails("a", "0").type);
        Assert.Throws<ArgumentException>(() => new BeardDetails("a", "Medium"));
    }

    [Fact]
    public void FindCommonMatchesNameAndTypeOncePerMatch()
    {
        var list1 = List("a-1", "b-0");
        // a-1 matches twice because the second list holds it twice; b-0 is left out since b-1
        // differs in type. Matches are list1's own objects.
        var common = Utility.FindCommon(list1, List("a-1", "a-1", "b-1"));
        Assert.Equal(new[] { "a-1", "a-1" }, Text(common));
        Assert.Same(list1[0], common[0]);
    }

    [Fact]
    public void DifferenceDropsTheCommonItemsAndLeavesTheFirstList()
    {
        var list1 = List("a-1", "b-0", "c-1");
        // c-1 stays because c-0 differs in type, and list1 itself keeps all three entries.
        Assert.Equal(new[] { "b-0", "c-1" }, Text(Utility.Difference(list1, List("a-1", "c-0"))));
        Assert.Equal(3, list1.Count);
    }
}
