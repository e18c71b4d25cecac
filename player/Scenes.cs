// What the scene files would hold: each scene's objects, components, field values and which button
// calls which handler. The menus are here, the gameplay scenes in Gameplay.cs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Fills Engine.scenes, keyed by the names Engine.Load is given, with the builders below;
    /// RegisterGameplay adds the gameplay names.
    /// </summary>
    public static void Register()
    {
        Engine.scenes["Prefabs"] = Prefabs;
        Engine.scenes[Utility.MAIN_MENU] = MainMenu;
        Engine.scenes[Utility.LEVEL_SELECTION] = LevelSelection;
        Engine.scenes[Utility.ANIMATION] = Intro;
        Engine.scenes[Utility.LEVEL_TASK] = LevelTask;
        Engine.scenes[Utility.TASK_COMPLETE] = TaskComplete;
        Engine.scenes[Utility.SHOP] = Shop;
        RegisterGameplay();
    }

    static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        // With worldPositionStays false the new object keeps its zero local transform, so it sits
        // at the parent's origin, or at the scene root when parent is null.
        go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component => Obj(name, parent, active).AddComponent<T>();

    static Text Label(string name, Transform parent, string text = "")
    {
        var label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    /// <summary>
    /// Each button gets an Image on the same object and the click handler as its only listener.
    /// </summary>
    static Button Btn(string name, Transform parent, UnityAction click, bool active = true)
    {
        var go = Obj(name, parent, active);
        go.AddComponent<Image>();
        var button = go.AddComponent<Button>();
        button.onClick.AddListener(click);
        return button;
    }

    /// <summary>
    /// Nothing is read from disk: each call makes a new object that carries only the name, so two
    /// calls with the same name give two different objects.
    /// </summary>
    static T Asset<T>(string name) where T : UnityEngine.Object, new() => new T { name = name };

    /// <summary>Calls end with the new value once the parameter has changed and the clip has played.</summary>
    static Animator Clip(GameObject go, string parameter, float seconds, Action<int> end)
    {
        var anim = go.AddComponent<Animator>();
        // seen starts at 0, so a parameter first set to 0 counts as no change.
        int seen = 0;
        float left = -1;
        anim.clip = a =>
        {
            // A new value restarts the countdown even if one is already running, so only the last
            // change within the window reaches end.
            if (a.GetInteger(parameter) != seen) { seen = a.GetInteger(parameter); left = seconds; }
            // end fires once, on the call where left drops below zero; left then stays negative
            // until the next change. With seconds at 0, end runs on the same call that sees the
            // change.
            if (left >= 0 && (left -= Time.deltaTime) < 0) end(seen);
        };
        return anim;
    }

    /// <summary>
    /// Only MainMenu calls this, so these managers are built only when the main menu scene is.
    /// </summary>
    static void Managers()
    {
        var levels = Add<LevelController>("LevelController");
        // Levels.json is read from the program's folder; File.ReadAllText throws if the file is
        // missing.
        levels.allLevelObjective = JsonUtility.FromJson<List<LevelObjective>>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Levels.json")));

        var scenes = Add<SceneManagement>("SceneManagement");
        // The fade starts inactive and fully transparent; Player.Settle keeps running frames while
        // it is active.
        scenes.fadeImage = Add<Image>("Fade", scenes.transform, false);
        scenes.fadeImage.color = new Color(0, 0, 0, 0);
        scenes.anim = scenes.fadeImage.gameObject.AddComponent<Animator>();
        scenes.anim.clip = a =>
        {
            var c = scenes.fadeImage.color;
            // Alpha moves 0.1 per call toward 1 while fade is 2, and toward 0 otherwise, so going
            // from clear to black takes ten calls.
            c.a = Mathf.MoveTowards(c.a, a.GetInteger("fade") == 2 ? 1 : 0, 0.1f);
            scenes.fadeImage.color = c;
        };

        var sound = Add<SoundController>("SoundController");
        sound.audioSourceForSounds = Add<AudioSource>("Sounds", sound.transform);
        sound.backgroundaudio = Add<AudioSource>("Music", sound.transform);
        sound.buttonClick = Add<AudioSource>("ButtonClick", sound.transform);
        sound.timerSound = Add<AudioSource>("Timer", sound.transform);
        sound.backgroundAudioClip = new List<AudioClip> { Asset<AudioClip>("Background 1"), Asset<AudioClip>("Background 2") };
        sound.winAudioClip = Asset<AudioClip>("Win");
        sound.LooseAudioClip = Asset<AudioClip>("Lose");
        sound.coinAddClip = Asset<AudioClip>("Coin Add");
        sound.coinRemoveClp = Asset<AudioClip>("Coin Remove");
        // Nine clips are made, named "Sound 0" to "Sound 8".
        sound.SoundClip = Enumerable.Range(0, 9).Select(i => Asset<AudioClip>("Sound " + i)).ToList();

        Add<AdMob>("AdMob");
        Add<UnityInApp>("UnityInApp");
        Add<UnityEngine.EventSystems.EventSystem>("EventSystem");
    }

    static void MainMenu()
    {
        Managers();
        var menu = Add<MainMenu>("MainMenu");
        var t = menu.transform;
        menu.animclip = menu.gameObject.AddComponent<Animation>();
        var settings = Obj("SettingsPanel", t, false);
        // With zero seconds the settings panel opens on the call that sees isOpen become 1, and
        // closes on any other new value.
        menu.anim = Clip(Obj("SettingsAnimator", t), "isOpen", 0, open => settings.SetActive(open == 1));
        menu.soundSprite = new[] { Asset<Sprite>("Sound On"), Asset<Sprite>("Sound Off") };
        menu.musicSprite = new[] { Asset<Sprite>("Music On"), Asset<Sprite>("Music Off") };
        menu.soundButton = Btn("Sound", settings.transform, menu.SoundButtonClicked);
        menu.musicButton = Btn("Music", settings.transform, menu.MusicButtonClicked);
        menu.quitCanvas = Obj("QuitCanvas", t, false);
        Label("QuitText", menu.quitCanvas.transform, "Do you want to quit?");
        Btn("Yes", menu.quitCanvas.transform, menu.YesButtonClicked);
        Btn("No", menu.quitCanvas.transform, menu.NoButtonClicked);
        Btn("Play", t, menu.PlayButtonClicked);
        Btn("Shop", t, menu.ShopButtonClicked);
        Btn("Setting", t, menu.SettingButtonClicked);
        Btn("Rate", t, menu.RateButtonClicked);
        Btn("MoreGames", t, menu.MoreGamesButtonClicked);
    }

    static void LevelSelection()
    {
        var selection = Add<LevelSelection>("LevelSelection");
        var t = selection.transform;
        selection.totalCoinText = Label("Coins", t);
        selection.viewport = Obj("Viewport", t);
        var pages = (RectTransform)Obj("Pages", selection.viewport.transform).transform;
        selection.parentOfLevel = new List<GameObject>();
        for (int n = 1; n <= 25; n++)
        {
            // A new page starts at levels 1, 11 and 21, named Page 1 to Page 3, so page 3 holds
            // levels 21 to 25.
            if (n % 10 == 1) selection.parentOfLevel.Add(Obj("Page " + (n / 10 + 1), pages.transform));
            var level = Add<Level>(n.ToString(), selection.parentOfLevel.Last().transform);
            level.lockObj = Label("Locked " + n, level.transform, "locked").gameObject;
            // The unlock button carries the level number as its name, so "tap 7" clicks level 7.
            level.unlockObj = Btn(n.ToString(), level.transform, level.OnClick).gameObject;
        }
        selection.scissorImage = Label("Scissor", t, "scissor").gameObject;

        var scroller = Add<LevelSelectionScroller>("LevelSelectionScroller", t);
        scroller.parent = pages;
        // Three pages spaced 1920 apart, the screen width that the gameplay layout centres at 960.
        scroller.noOfItems = 3;
        scroller.gapBetweenChilds = 1920;
        scroller.scrollSpeed = 4000;
        scroller.LeftArrow = Btn("Left", t, () => scroller.ArrowButtonClicked("Left"));
        scroller.rightArrow = Btn("Right", t, () => scroller.ArrowButtonClicked("Right"));

        Btn("Shop", t, selection.ShopButtonClicked);
        Btn("Back", t, selection.BackButtonClicked);
        Btn("UnlockAll", t, selection.UnlockAllLevel);
        Btn("LockAll", t, selection.LockAllLevel);
    }

    static void Intro()
    {
        var rig = Obj("Camera Rig");
        var camera = Obj("Main Camera", rig.transform);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<Cinemachine.CinemachineBrain>();
        var dolly = Obj("DollyCamera");
        dolly.AddComponent<Cinemachine.CinemachineVirtualCamera>();
        dolly.AddComponent<DollyCamera>();
        var controller = Add<AnimSceneController>("AnimSceneController");
        float played = 0;
        controller.gameObject.AddComponent<Animator>().clip = a =>
        {
            // played stops growing once it reaches 4, so LoadLevelTask is called exactly once,
            // after four seconds of accumulated deltaTime.
            if (played < 4 && (played += Time.deltaTime) >= 4) controller.LoadLevelTask();
        };
    }

    static void LevelTask()
    {
        var task = Add<LevelTask>("LevelTask");
        var t = task.transform;
        task.LevelText = Label("Level", t);
        task.allTask = new List<GameObject>();
        task.glowImagetask = new List<GameObject>();
        task.taskDoneSign = new List<GameObject>();
        // Each TaskType adds one entry to each of the three lists, in the same order, and the task
        // items start hidden.
        foreach (TaskType type in Enum.GetValues(typeof(TaskType)))
        {
            var item = Label(type.ToString(), t, type.ToString());
            item.gameObject.SetActive(false);
            task.glowImagetask.Add(Obj("Glow " + type, item.transform, false));
            Label("Current", task.glowImagetask.Last().transform, "current task");
            task.taskDoneSign.Add(Label("Done " + type, item.transform, "done").gameObject);
            task.allTask.Add(item.gameObject);
        }
        Btn("Next", t, task.NextButtonOnClick);
        Btn("Back", t, task.BackButtonOnClick);
    }

    static void TaskComplete()
    {
        var done = Add<TaskComplete>("TaskComplete");
        var t = done.transform;
        done.screenShotImage = Add<Image>("ScreenShot", t);
        done.taskDefaultFaceImage = Add<Image>("DefaultFace", t);
        done.taskImage = Add<Image>("TaskImage", t);
        done.levelNoText = Label("Level", t);
        done.taskStatusText = Label("Status", t);
        done.totalCoinText = Label("Coins", t);
        done.accuracyText = Label("Accuracy", t);
        done.accuracyImage = Add<Image>("AccuracyBar", t);
        done.timeTaken = Label("Time", t);
        done.coinEarnedObj = Obj("CoinEarned", t, false);
        done.coinearnedButtonText = Label("CoinLabel", t, "Coin earned");
        done.coinEarned = Label("CoinAmount", t);
        done.coinAnimation = Obj("CoinAnimation", t, false).transform;
        done.coinAnimation.position = new Vector3(30, 20, 0);
        done.coinlooseAnimation = Obj("CoinLooseAnimation", t, false).transform;
        done.defaultFace = Enum.GetNames(typeof(TaskType)).Select(n => Asset<Sprite>("Face " + n)).ToArray();
        done.downPanel = Obj("DownPanel", t);
        var down = done.downPanel.transform;
        done.nextButton = Btn("Next", down, done.NextButtonClicked).gameObject;
        // The order is Menu, Replay, Next, Shop, and the Next entry is the same button as
        // nextButton.
        done.downPanelButtons = new List<Button>
        {
            Btn("Menu", down, done.MenuButtonClicked),
            Btn("Replay", down, done.RePlayButtonClicked),
            done.nextButton.GetComponent<Button>(),
            Btn("Shop", down, done.ShopButtonClicked),
        };
        done.congratulationPanel = Obj("Congratulation", t, false);
        Label("CongratulationText", done.congratulationPanel.transform, "Congratulations! You finished every level.");
        Btn("Ok", done.congratulationPanel.transform, done.OkButtonClicked);
    }

    static void Shop()
    {
        var shop = Add<ShopController>("ShopController");
        var t = shop.transform;
        shop.totalCoinText = Label("Coins", t);
        shop.overlay = Obj("Overlay", t, false);
        Label("Purchasing", shop.overlay.transform, "Purchasing...");
        var pages = (RectTransform)Obj("Items", t).transform;
        var items = new[] { (Utility.COIN_PACK_1, 200), (Utility.COIN_PACK_2, 500), (Utility.COIN_PACK_3, 1000), ("WatchVideo", 50) };
        foreach (var (id, coins) in items)
        {
            var item = Add<ShopItem>(id, pages.transform);
            item.itemName = id;
            item.coinAmount = coins;
            item.coinText = Label("CoinText", item.transform);
            item.currencyText = Label("Price", item.transform, id == "WatchVideo" ? "Free" : "");
            // Buttons are named "Buy 200", "Buy 500", "Buy 1000" and "WatchVideo", which are the
            // names a tap line uses.
            Btn(id == "WatchVideo" ? "WatchVideo" : "Buy " + coins, item.transform, item.Buy);
        }
        var scroller = Add<ScrollController>("ScrollController", t);
        scroller.parent = pages;
        scroller.noOfItems = 2;
        scroller.gapBetweenChilds = 1920;
        scroller.scrollSpeed = 4000;
        scroller.LeftArrow = Btn("Left", t, () => scroller.ArrowButtonClicked("Left"));
        scroller.rightArrow = Btn("Right", t, () => scroller.ArrowButtonClicked("Right"));
        Btn("Back", t, shop.BackButtonClicked);
        // UnityInApp.instance is looked up only when Restore is clicked.
        Btn("Restore", t, () => UnityInApp.instance.RestorePurchases());
    }
}
