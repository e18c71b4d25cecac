// The gameplay scenes and the prefabs and assets they load. The view looks along +z from the camera
// rig at (0, 0, -10): the face is at the screen centre (960, 540), the beard below it, the short hairs
// above it, and the chosen tool rests at the top (960, 940), so a drag from there strokes downwards.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Tool = Utility.Tool;

public static partial class Scenes
{
    /// <summary>
    /// One name serves as the beard object's name, as the key the collider-less copy is stored
    /// under, as the editor helper's file name and, prefixed with "Beard ", as the wash scene's
    /// medium beard material, so changing it moves all of these together.
    /// </summary>
    const string BeardStyle = "Beard_Style_1";
    /// <summary>
    /// Filled with one popup per Tool value by Prefabs and indexed by Gameplay for each tool a
    /// scene uses, so Prefabs has to have run before any gameplay scene is built; otherwise the
    /// indexer throws KeyNotFoundException.
    /// </summary>
    static readonly Dictionary<Tool, GameObject> popUps = new Dictionary<Tool, GameObject>();
    /// <summary>
    /// Made once in Prefabs and handed to the GameManager of every gameplay scene, so all scenes
    /// share these two effect objects.
    /// </summary>
    static GameObject beardFall, smallBeardFall;
    /// <summary>
    /// Set in Prefabs and read by Beard, MakeTool and Wash; anything built before Prefabs runs
    /// would get null materials.
    /// </summary>
    static Material smallBeard, largeBeard;
    /// <summary>
    /// Each Gameplay call replaces it with a fresh dictionary, and Wash and HairCut read it right
    /// after, so it holds only the buttons of the scene being built.
    /// </summary>
    static Dictionary<Tool, Button> toolButtons;

    /// <summary>
    /// The scene builders differ only in the tools they pass: the list decides which tools get a
    /// model, a button and a popup slot, and which slots stay null.
    /// </summary>
    static void RegisterGameplay()
    {
        Engine.scenes["FullBeardShave"] = () => Shave(Tool.RAZOR_1, Tool.RAZOR_2, Tool.RAZOR_3);
        Engine.scenes["LongBeardCut"] = () => Shave(Tool.TRIMMER_1, Tool.TRIMMER_2, Tool.TRIMMER_3);
        Engine.scenes["LongBeardcutWithRazor"] = () => Shave(Tool.RAZOR_1, Tool.RAZOR_2, Tool.RAZOR_3, Tool.TRIMMER_1, Tool.TRIMMER_2, Tool.TRIMMER_3);
        Engine.scenes["LongBeardCutwithScissor"] = () => Shave(Tool.SCISSORFORBEARD, Tool.TRIMMER_1, Tool.TRIMMER_2, Tool.TRIMMER_3);
        Engine.scenes["BeardWash"] = Wash;
        Engine.scenes["HairCut"] = () => HairCut(Tool.COMB_1);
        Engine.scenes["HairCutScissor"] = () => HairCut(Tool.COMB_2);
    }

    /// <summary>Objects outside every scene, under an inactive holder that survives loads.</summary>
    static void Prefabs()
    {
        // Because the holder is inactive, nothing under it is active in the hierarchy, so
        // Player.Show and the "editor" line skip it; DontDestroyOnLoad keeps it when later scenes
        // load in Single mode.
        var holder = Obj("Prefabs", null, false);
        UnityEngine.Object.DontDestroyOnLoad(holder);
        var h = holder.transform;
        smallBeard = Asset<Material>("Beard Small");
        largeBeard = Asset<Material>("Beard Large");
        // These keys are the ones looked up later through Resources.Load, such as "Material/Face
        // 1" in Gameplay, so a key renamed here must be renamed there too.
        for (int i = 1; i <= 3; i++) Resources.assets["Material/Face " + i] = Asset<Material>("Face " + i);
        foreach (var type in Enum.GetNames(typeof(TaskType))) Resources.assets["TaskSprites/" + type] = Asset<Sprite>(type);

        // Each effect is a particle system with a DisableObject set to two seconds, kept under the
        // holder.
        GameObject Effect(string name)
        {
            var effect = Add<DisableObject>(name, h);
            effect.timeToDisable = 2;
            effect.gameObject.AddComponent<ParticleSystem>();
            return effect.gameObject;
        }
        beardFall = Effect("BeardFallEffect");
        smallBeardFall = Effect("SmallBeardFallEffect");

        // The copy kept here has no colliders; each shave scene builds its own beard with
        // colliders through Beard rather than reusing this one.
        var style = Beard(BeardStyle, h, false);
        Resources.assets["BeardStylesWithoutCollider/" + BeardStyle] = style;
        var hairMat = Asset<Material>("Hair");
        // Two hair styles of three strands each, all sharing the one "Hair" material; HairCut
        // loads both by these keys.
        for (int i = 1; i <= 2; i++)
        {
            var hair = Obj("Hair_" + i, h);
            for (int k = 0; k < 3; k++) Obj("Strand " + k, hair.transform).AddComponent<MeshRenderer>().material = hairMat;
            Resources.assets["HairStyles/Hair_" + i] = hair;
        }

        // One buy popup is made for every Tool value, whether or not any scene uses that tool.
        foreach (Tool tool in Enum.GetValues(typeof(Tool)))
        {
            var item = Add<ShopItem>("BuyPopUp " + tool, h);
            item.buyUsingCoin = true;
            item.itemName = tool.ToString();
            // The price follows the last character of the tool name: RAZOR_3 costs 200, TRIMMER_2
            // costs 100, and a name with any other ending, such as COMB_1 or SCISSOR, costs 50.
            item.coinAmount = tool.ToString().EndsWith("3") ? 200 : tool.ToString().EndsWith("2") ? 100 : 50;
            Label("Title", item.transform, "Unlock " + tool);
            item.coinText = Label("Price", item.transform);
            item.notEnoughCoinPanel = Obj("NotEnoughCoin", item.transform);
            Label("Message", item.notEnoughCoinPanel.transform, "Not enough coins");
            item.notEnoughCoinPanel.AddComponent<NotEnoughCoin>();
            Btn("Go To Shop", item.notEnoughCoinPanel.transform, item.ShopButtonClicked);
            Btn("Close", item.transform, item.CloseButtonClicked);
            Btn("Buy", item.transform, item.Buy);
            Btn("Shop", item.transform, item.ShopButtonClickedFromGamePlay);
            // Gameplay picks these by tool when it fills manager.allPopUp.
            popUps[tool] = item.gameObject;
        }
    }

    /// <summary>Six columns and four rows of pieces "0".."23", row 0 on top; with colliders unless it is the wash style,
    /// and the editor helpers a level designer runs on it.</summary>
    static GameObject Beard(string name, Transform parent, bool colliders)
    {
        // With a null parent the beard sits at the scene root; Prefabs passes the holder instead.
        var beard = Obj(name, parent);
        // A z of -0.5 puts the beard half a unit nearer the camera at z -10 than the face at the
        // origin, so the beard is drawn in front of it.
        beard.transform.localPosition = new Vector3(0, 0, -0.5f);
        // These helpers are what Player's "editor" line invokes; the file name follows the style,
        // here "Beard_Style_1.txt".
        var editor = beard.AddComponent<GenerateTextFile>();
        editor.smallBeard = smallBeard;
        editor.fileName = name + ".txt";
        beard.AddComponent<RenameObject>();
        for (int i = 0; i < 24; i++)
        {
            // The colliders flag also goes in as Add's active argument, so the pieces of the
            // collider-less copy are created inactive.
            var piece = Add<Beard>(i.ToString(), beard.transform, colliders);
            piece.type = BeardType.Large;
            // Piece i lies in column i % 6 and row i / 6: piece 13 is in column 1, row 2, at
            // (-0.75, -1.5). x spans -1.25 to 1.25 and y spans -0.5 to -2.0, below the face
            // centre.
            piece.transform.localPosition = new Vector3(-1.25f + 0.5f * (i % 6), -0.5f - 0.5f * (i / 6), 0);
            piece.gameObject.AddComponent<Hair>().type = BeardType.Large;
            piece.gameObject.AddComponent<MeshRenderer>().material = largeBeard;
            // A radius of 0.25 is half the 0.5 spacing, so the circles of neighbouring pieces meet
            // without overlapping.
            if (colliders) piece.gameObject.AddComponent<Collider>().radius = 0.25f;
        }
        return beard;
    }

    /// <summary>Objects placed on a grid of columns by rows, each with a collider and a hidden renderer drawn with material.</summary>
    static GameObject Spots(string name, int columns, int rows, float top, string material)
    {
        var parent = Obj(name);
        var mat = Asset<Material>(material);
        for (int i = 0; i < columns * rows; i++)
        {
            var spot = Add<Collider>(name + " " + i, parent.transform);
            spot.radius = 0.25f;
            // Columns are centred on x = 0 and rows step down by 0.5 from top. With 4 columns x is
            // -0.75, -0.25, 0.25, 0.75; with 5 columns it runs from -1 to 1. The z of -0.5 matches
            // the beard's.
            spot.transform.localPosition = new Vector3(-0.25f * (columns - 1) + 0.5f * (i % columns), top - 0.5f * (i / columns), -0.5f);
            var renderer = spot.gameObject.AddComponent<MeshRenderer>();
            renderer.material = mat;
            // Only the renderer starts disabled; the collider stays enabled, so Player.Show still
            // lists each spot with its screen position.
            renderer.enabled = false;
        }
        return parent;
    }

    static void Shave(params Tool[] tools)
    {
        var manager = Gameplay(tools);
        // The shave scenes add only a beard with colliders to the common setup, and the manager's
        // beardParent points to its root.
        manager.beardParent = Beard(BeardStyle, null, true).transform;
    }

    static void Wash()
    {
        // The order of this array becomes the order of wash.uiTools.
        var tools = new[] { Tool.SHOWER, Tool.SHAVING_LOTION, Tool.TOWEL, Tool.PERFUME };
        // SHOWER is in the list, so Gameplay creates all four tool buttons inactive.
        Gameplay(tools);
        var wash = Add<ToolController>("ToolController");
        // toolButtons has an entry for each of these, because Gameplay registered every tool it
        // was given.
        wash.uiTools = tools.Select(t => toolButtons[t].gameObject).ToList();
        // Four columns by three rows from y -0.5 puts each drop exactly on one of the beard's
        // middle four columns in its top three rows: x from -0.75 to 0.75, y at -0.5, -1 and -1.5.
        wash.allbeardparent = Spots("WaterDrops", 4, 3, -0.5f, "Water Drop");
        wash.taskAnimator = wash.gameObject.AddComponent<Animator>();
        wash.smallBeardMat = smallBeard;
        wash.mediumBeardMat = Asset<Material>("Beard " + BeardStyle);
    }

    static void HairCut(Tool comb)
    {
        // SCISSOR is in the list, so Gameplay creates both tool buttons inactive.
        Gameplay(comb, Tool.SCISSOR);
        var hair = Add<HairToolController>("HairToolController");
        hair.uiTools = new List<GameObject> { toolButtons[comb].gameObject, toolButtons[Tool.SCISSOR].gameObject };
        // Five columns from x -1 to 1, in rows at y 2, 1.5 and 1, place the short hairs above the
        // face centre.
        hair.allShortHairParent = Spots("ShortHairs", 5, 3, 2, "Short Hair");
        hair.taskAnimator = hair.gameObject.AddComponent<Animator>();
        var load = Add<LoadHair>("LoadHair");
        load.pathForOtherTask = "HairStyles/Hair_1";
        load.pathForTask2 = "HairStyles/Hair_2";
        // Both paths match keys that Prefabs registered, so these loads find Hair_1 and Hair_2.
        load.hairTypes = new List<GameObject> { (GameObject)Resources.Load(load.pathForOtherTask), (GameObject)Resources.Load(load.pathForTask2) };
        load.armature = Obj("Armature");
    }

    static Tools MakeTool(Tool tool, Transform rig)
    {
        // Any tool without an arm of its own, PERFUME among them, falls to the default and gets a
        // Perfume component.
        var type = tool switch
        {
            Tool.RAZOR_1 or Tool.RAZOR_2 or Tool.RAZOR_3 => typeof(Razor),
            Tool.TRIMMER_1 or Tool.TRIMMER_2 or Tool.TRIMMER_3 => typeof(Trimmer),
            Tool.SCISSORFORBEARD => typeof(ScissorForBeardCut),
            Tool.COMB_1 or Tool.COMB_2 => typeof(Comb),
            Tool.SCISSOR => typeof(Scissor),
            Tool.SHAVING_LOTION => typeof(AfterShave_Lotion),
            Tool.SHOWER => typeof(Shower),
            Tool.TOWEL => typeof(Towel),
            _ => typeof(Perfume),
        };
        // Each tool starts inactive under the camera rig.
        var go = Obj(tool.ToString(), rig, false);
        var t = (Tools)go.AddComponent(type);
        t.defaultPos = new Vector3(0, 4, 9);
        var model = Obj("Model", go.transform);
        var collider = Obj(tool.ToString(), model.transform);
        collider.tag = Tags.tools;
        collider.AddComponent<Collider>().radius = 0.1f;
        collider.AddComponent<CollisionDetection>();
        // Only these types get extra fields; Razor, Comb and Towel keep just the model and the
        // tagged collider.
        switch (t)
        {
            case Trimmer trimmer: trimmer.mat = smallBeard; break;
            case ScissorForBeardCut scissor: scissor.mat = smallBeard; scissor.anim = go.AddComponent<Animator>(); break;
            case Scissor scissor: scissor.anim = go.AddComponent<Animator>(); break;
            case Shower shower: shower.effect = go.AddComponent<ParticleSystem>(); break;
            case AfterShave_Lotion lotion: lotion.effect = go.AddComponent<ParticleSystem>(); break;
            case Perfume perfume: perfume.effect = go.AddComponent<ParticleSystem>(); break;
        }
        return t;
    }

    /// <summary>What every gameplay scene holds: camera rig, managers, the customer and the UI.</summary>
    static GameManager Gameplay(params Tool[] tools)
    {
        Add<UnityEngine.EventSystems.EventSystem>("EventSystem");
        var rig = Obj("CameraRig");
        // The rig sits at z -10 and the camera is its child at local zero, so the camera looks at
        // the face from ten units away.
        rig.transform.position = new Vector3(0, 0, -10);
        rig.AddComponent<RotateFace>();
        var camera = Obj("Main Camera", rig.transform);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<Cinemachine.CinemachineBrain>();

        var manager = Add<GameManager>("GameManager");
        manager.vCam = Add<Cinemachine.CinemachineVirtualCamera>("Virtual Camera");
        manager.cameraPosition = rig;
        manager.beardFallEffect = beardFall;
        manager.smallBeardFallEffect = smallBeardFall;
        Add<PoolManager>("PoolManager");

        // The face sits at the origin, and its face and eyes share the one "Face 1" material
        // registered by Prefabs.
        var face = Add<Face>("Face");
        var faceMat = Resources.Load<Material>("Material/Face 1");
        face.gameObject.AddComponent<MeshRenderer>().material = faceMat;
        face.eyeRederer = Add<SkinnedMeshRenderer>("Eyes", face.transform);
        face.eyeRederer.material = faceMat;
        face.eyeRederer.gameObject.AddComponent<EyeAnimation>();
        var faceCollider = face.gameObject.AddComponent<Collider>();
        // A radius of 2.5 reaches every beard piece and short-hair spot: the farthest beard piece,
        // at (1.25, -2), is about 2.36 from the centre, and the farthest hair spot, at (1, 2), is
        // about 2.24 from it.
        faceCollider.radius = 2.5f;
        face.tag = Tags.player;
        var man = Obj("NewsPaperMan");
        // The second customer stands 5.5 units to the right and one unit behind the face, and his
        // face carries the same player tag.
        man.transform.position = new Vector3(5.5f, 0, 1);
        var manFace = Add<NewsPaperManFace>("NewsPaperManFace", man.transform);
        manFace.manNewspaper = man;
        manFace.gameObject.AddComponent<MeshRenderer>();
        manFace.gameObject.AddComponent<Collider>().radius = 1;
        manFace.tag = Tags.player;
        manFace.eyeRederer = Add<SkinnedMeshRenderer>("Eyes", man.transform);
        var cloth = Add<Cloth>("Cloth");
        cloth.mat = cloth.gameObject.AddComponent<MeshRenderer>().material = Asset<Material>("Cloth");
        cloth.allcolor = new List<Color> { new Color(0.8f, 0.1f, 0.1f), new Color(0.1f, 0.3f, 0.8f), new Color(0.2f, 0.6f, 0.2f) };

        var play = Add<GamePlay>("GamePlay");
        var ui = play.transform;
        play.allTools = new List<GameObject>();
        play.canvasScaler = play.gameObject.AddComponent<CanvasScaler>();
        play.gamePlayPanel = Obj("GamePlayPanel", ui, false);
        var panel = play.gamePlayPanel.transform;
        play.levelNoText = Label("Level", panel);
        play.taskImage = Add<Image>("TaskImage", panel);
        manager.totalCoinText = Label("Coins", panel);
        var timer = Add<Timer>("Timer", panel);
        play.timeScript = timer;
        timer.timerText = Label("Time", timer.transform);
        timer.timeUpAnim = timer.gameObject.AddComponent<Animator>();
        // The time-up panel hangs from the UI root rather than the gameplay panel, so hiding the
        // gameplay panel does not hide it.
        timer.timeUpPanel = Obj("TimeUpPanel", ui, false);
        Label("TimeUpText", timer.timeUpPanel.transform, "Time's Up");
        Btn("TimeUp", timer.timeUpPanel.transform, play.CompleteTask);
        // The time-up button and the Done button both end the task through CompleteTask.
        manager.doneButton = Btn("Done", panel, play.CompleteTask);
        var pause = Btn("Pause", panel, play.PauseButtonClicked);
        var left = Obj("LeftPanel", panel);
        var zoom = Btn("TaskPanel", left.transform, play.TaskPanelClicked);
        var taskPanel = Add<TaskPanel>("TaskPanelView", panel);
        taskPanel.gamePlayScript = play;
        // Half a second after the task panel's ZoomAmount parameter changes, TaskPanelAnimComplete
        // runs (see Clip).
        play.taskPanel = Clip(taskPanel.gameObject, "ZoomAmount", 0.5f, _ => taskPanel.TaskPanelAnimComplete());
        play.taskPanelOverlay = Obj("TaskPanelOverlay", ui, false);
        Label("TaskZoomed", play.taskPanelOverlay.transform, "task shown large");
        play.pausePanel = Obj("PausePanel", ui, false);
        Btn("Resume", play.pausePanel.transform, play.ResumeButtonClicked);
        Btn("Menu", play.pausePanel.transform, play.MenuButtonClicked);
        Btn("Restart", play.pausePanel.transform, play.RestartButtonClicked);

        toolButtons = new Dictionary<Tool, Button>();
        manager.allTools = new List<GameObject>();
        manager.allPopUp = new List<GameObject>();
        manager.alltoolButton = new List<Button>();
        // Every Tool value gets one slot in allTools and in allPopUp, in Enum.GetValues order and
        // null for tools the scene lacks, so the two lists line up by position; alltoolButton
        // holds only this scene's buttons.
        foreach (Tool tool in Enum.GetValues(typeof(Tool)))
        {
            bool here = tools.Contains(tool);
            manager.allTools.Add(here ? MakeTool(tool, rig.transform).gameObject : null);
            manager.allPopUp.Add(here ? popUps[tool] : null);
            if (!here) continue;
            var details = Add<ToolDetails>(tool.ToString(), left.transform);
            details.toolName = tool;
            details.lockObj = Label("Lock", details.transform, "locked").gameObject;
            // In wash and haircut scenes, which contain SHOWER or SCISSOR, every tool button
            // starts inactive; in shave scenes the buttons start active.
            details.gameObject.SetActive(!(tools.Contains(Tool.SHOWER) || tools.Contains(Tool.SCISSOR)));
            var button = details.gameObject.AddComponent<Button>();
            button.onClick.AddListener(details.OnClick);
            toolButtons[tool] = button;
            manager.alltoolButton.Add(button);
        }
        manager.popUpParent = Obj("PopUps", ui, false).transform;

        play.tutorialPanel = Obj("TutorialPanel", ui, false);
        var tutorial = play.tutorialPanel.AddComponent<TutorialController>();
        play.tutorialPanel.AddComponent<Image>();
        tutorial.handImage = Obj("Hand", play.tutorialPanel.transform, false);
        // The tutorial and GamePlay share this one hand animator.
        tutorial.handAnimator = play.handAnimator = tutorial.handImage.AddComponent<Animator>();
        tutorial.tutorialText = Label("TutorialText", play.tutorialPanel.transform);
        var hint = Obj("ToolHint", play.tutorialPanel.transform, false);
        Label("HintText", hint.transform, "tap the razor");
        tutorial.gamePalyButtons = new List<GameObject> { zoom.gameObject, hint };
        tutorial.buttons = new List<Button> { pause, manager.doneButton };
        tutorial.leftPanel = left;
        tutorial.taskpanel = taskPanel.gameObject;
        tutorial.rightButton = manager.doneButton;
        return manager;
    }
}
