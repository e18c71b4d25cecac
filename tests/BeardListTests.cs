using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The editor helpers, called on a beard object as Unity's editor would call them.</summary>
public class EditorHelperTests : Game
{
    static GameObject Beard(params bool[] active)
    {
        var beard = new GameObject("Beard");
        for (int i = 0; i < active.Length; i++)
        {
            var piece = new GameObject("p" + i);
            piece.transform.SetParent(beard.transform);
            piece.AddComponent<Beard>().type = BeardType.Large;
            piece.AddComponent<Hair>().type = BeardType.Large;
            piece.AddComponent<MeshRenderer>();
            piece.SetActive(active[i]);
        }
        return beard;
    }

    [Fact]
    public void ReadAllBeardWritesEachActivePieceAndLeavesAnExistingFile()
    {
        var beard = Beard(true, false, true);
        beard.transform.GetChild(2).GetComponent<Beard>().type = BeardType.Small;
        var writer = beard.AddComponent<GenerateTextFile>();
        writer.basePath = Path.GetTempPath();
        writer.fileName = Guid.NewGuid() + ".txt";
        writer.ReadAllBeard();
        Assert.Equal("p0-1\np2-0\n", File.ReadAllText(writer.basePath + writer.fileName));

        beard.transform.GetChild(1).gameObject.SetActive(true);
        writer.ReadAllBeard();
        Assert.Equal("p0-1\np1-1\np2-0\n", writer.data);
        Assert.Equal("p0-1\np2-0\n", File.ReadAllText(writer.basePath + writer.fileName));
        File.Delete(writer.basePath + writer.fileName);
    }

    [Fact]
    public void FlipObjectStateFlipsEveryPiece()
    {
        var beard = Beard(true, false);
        beard.AddComponent<GenerateTextFile>().FlipObjectState();
        Assert.False(beard.transform.GetChild(0).gameObject.activeSelf);
        Assert.True(beard.transform.GetChild(1).gameObject.activeSelf);
    }

    [Fact]
    public void ActivateAndChangeMaterialTurnsInactivePiecesIntoSmallOnes()
    {
        var beard = Beard(true, false);
        var writer = beard.AddComponent<GenerateTextFile>();
        writer.smallBeard = new Material();
        writer.ActivateAndChangeMaterial();
        var turned = beard.transform.GetChild(1);
        Assert.True(turned.gameObject.activeSelf);
        Assert.Same(writer.smallBeard, turned.GetComponent<MeshRenderer>().material);
        Assert.Equal(BeardType.Small, turned.GetComponent<Hair>().type);
        Assert.Equal(BeardType.Large, beard.transform.GetChild(0).GetComponent<Hair>().type);
    }

    [Fact]
    public void RenameAllChildNumbersTheChildren()
    {
        var beard = Beard(true, false, true);
        beard.AddComponent<RenameObject>().RenameAllChild();
        Assert.Equal(new[] { "0", "1", "2" }, new[] { 0, 1, 2 }.Select(i => beard.transform.GetChild(i).name));
    }
}

/// <summary>The beard-list rules that gameplay scoring rests on.</summary>
public class BeardListTests
{
    static List<BeardDetails> List(params string[] entries) => entries.Select(e => new BeardDetails(e.Split('-')[0], e.Split('-')[1])).ToList();
    static string[] Text(List<BeardDetails> list) => list.Select(d => d.name + "-" + (int)d.type).ToArray();

    [Fact]
    public void ReadFileAndStoreDataReadsEveryLineBeforeTheLastBreak()
    {
        var inactive = new GameObject("GameManager");
        inactive.SetActive(false);
        var manager = inactive.AddComponent<GameManager>();
        Assert.Equal(new[] { "3-1", "4-0" }, Text(manager.ReadFileAndStoreData(new TextAsset { text = "3-1\n4-0\n" })));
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
        var common = Utility.FindCommon(list1, List("a-1", "a-1", "b-1"));
        Assert.Equal(new[] { "a-1", "a-1" }, Text(common));
        Assert.Same(list1[0], common[0]);
    }

    [Fact]
    public void DifferenceDropsTheCommonItemsAndLeavesTheFirstList()
    {
        var list1 = List("a-1", "b-0", "c-1");
        Assert.Equal(new[] { "b-0", "c-1" }, Text(Utility.Difference(list1, List("a-1", "c-0"))));
        Assert.Equal(3, list1.Count);
    }
}
