/*
 * Base of every game test: it sends the console to a buffer, empties the saved values, resets the
 * test switches for purchases and rewarded ads, clears two static store fields of UnityInApp by
 * reflection, and starts the game through the player. Tests then type player lines with Do, which
 * hands back only the text printed during those lines, and look objects up in Engine.All.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game afresh through the player for every test, with empty saved values.</summary>
public abstract class Game : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected Game()
    {
        // Captured so Do can hand back what the game printed; Dispose puts the real console back.
        Console.SetOut(output);
        PlayerPrefs.DeleteAll();
        UnityEngine.Purchasing.UnityPurchasing.paysForTest = false;
        GoogleMobileAds.Api.RewardBasedVideoAd.Instance = new GoogleMobileAds.Api.RewardBasedVideoAd();
        // These statics are not public, so reflection sets them to null and no store from an
        // earlier test carries over.
        foreach (var name in new[] { "m_StoreController", "m_StoreExtensionProvider" })
            typeof(UnityInApp).GetField(name, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
        Player.Start();
    }

    public void Dispose() => Console.SetOut(console);

    /// <summary>Runs the typed lines and returns what the game printed meanwhile.</summary>
    protected string Do(params string[] lines)
    {
        // Offset into the buffer, so only this call's output is returned.
        int start = output.GetStringBuilder().Length;
        foreach (var line in lines) Player.Run(line);
        return output.ToString().Substring(start);
    }

    protected static string Scene => Engine.activeScene;
    /// <summary>
    /// When several objects share a name, the last match in Engine.All wins.
    /// </summary>
    protected static GameObject Find(string name) => Engine.All.LastOrDefault(o => o.name == name);
    protected static bool Shown(string name) => Find(name)?.activeInHierarchy == true;
    protected static T One<T>() where T : Component => Engine.All.Select(o => o.GetComponent<T>()).LastOrDefault(c => c != null);
}
