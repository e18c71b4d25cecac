/*
 * Runs one gameplay scene of a grooming game. It waits for an intro dolly-camera move to finish,
 * then turns mouse or touch input into either tool handling or face rotation, and at the end
 * scores the task into LevelController. Each press is first tested against the UI through the
 * EventSystem, then raycast into the world; hitting a tool-tagged object detaches and selects the
 * tool, and any other press feeds RotateFace. Tap, drag and release on a tool are announced
 * through events for other components. Beard state is kept as BeardDetails lists, built from the
 * scene hierarchy and from a task text file, which TaskCompleted compares to score the task.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Cinemachine;
using UnityEngine.EventSystems;

/// <summary>
/// Name and type of one beard piece, used both for what a task asks for and for what is present in
/// the scene.
/// </summary>
[System.Serializable]
public class BeardDetails
{
    public string name;
    public BeardType type;
    public BeardDetails(string name, string type)
    {
        this.name = name;
        // Enum.Parse is case-insensitive here and also accepts a numeric string, so "1" gives the
        // BeardType whose underlying value is 1; text that matches no name throws.
        this.type = (BeardType)System.Enum.Parse(typeof(BeardType), type, true);
    }
}
/// <summary>
/// Scene-level singleton; each Awake overwrites instance, so the most recently loaded GameManager
/// is the one others reach.
/// </summary>
public class GameManager : MonoBehaviour
{
    public event System.Action OnCompleteDollyCamera;
    public event System.Action OnTapTool;
    public event System.Action OnSelectTool;
    public event System.Action OnDeselectTool;
    public event System.Action<string> OnCompletePurchaseTool;

    public static GameManager instance;
    public CinemachineVirtualCamera vCam;
    /// <summary>
    /// True from Start until the dolly reaches path position 3; while it is true, Update ignores
    /// all input.
    /// </summary>
    bool isDollyCameraMoving;

    public Button doneButton;
    public List<Button> alltoolButton;

    /// <summary>
    /// Index passed to SelectTool; Update casts it to Utility.Tool when a tool is picked up, so
    /// tool indices must line up with the enum values.
    /// </summary>
    public int currentActivatedTools;
    public Utility.Tool currentSelectedTools;
    public GameObject cameraPosition;
    RaycastHit hitforcheckRotate;
    public GameObject beardFallEffect,smallBeardFallEffect;
    public TextAsset task;
    public Transform beardParent;
    public List<BeardDetails> allBeard;
    /// <summary>
    /// Beard pieces currently in the scene; seeded by GetAllBeardDetails and compared against
    /// taskBeard in TaskCompleted.
    /// </summary>
    public List<BeardDetails> currentBeard;
    public List<BeardDetails> taskBeard;
    public List<BeardDetails> differ;
    public bool CanClickDone;
    public Text totalCoinText;

    private int totalCoin;
    public int TotalCoin
    {
        get
        {
            return totalCoin;
        }
        // Setting the total also refreshes the label and saves it to PlayerPrefs, so every change
        // is persisted at once.
        set
        {
            totalCoin = value;
            totalCoinText.text = totalCoin.ToString();
            PlayerPrefs.SetInt(Utility.COIN,totalCoin);
        }
    }

    public List<GameObject> allTools;

    public Transform popUpParent;
    public List<GameObject> allPopUp;

    #region Unity_Methods
    void Awake()
    {
        instance = this;

        // Marks the starting tools as owned on every launch, whatever was saved before.
        PlayerPrefs.SetInt(Utility.Tool.RAZOR_1.ToString(), 1);
        PlayerPrefs.SetInt(Utility.Tool.TRIMMER_1.ToString(), 1);
        PlayerPrefs.SetInt(Utility.Tool.SHAVING_LOTION.ToString(), 1);
        PlayerPrefs.SetInt(Utility.Tool.SHOWER.ToString(), 1);
        PlayerPrefs.SetInt(Utility.Tool.COMB_1.ToString(), 1);
        PlayerPrefs.SetInt(Utility.Tool.COMB_2.ToString(), 1);
        PlayerPrefs.SetInt(Utility.Tool.SCISSORFORBEARD.ToString(), 1);

        // Goes through the property so the coin label is filled in as well as the field.
        TotalCoin = PlayerPrefs.GetInt(Utility.COIN,0);
    }

    void Start()
    {
        Input.multiTouchEnabled = false;
        // The dolly is rewound to the start of its path before CheckCameraMove begins polling its
        // position.
        vCam.GetCinemachineComponent<CinemachineTrackedDolly>().m_PathPosition = 0;
        StartCoroutine(CheckCameraMove());
        currentSelectedTools = Utility.Tool.NONE;
        if (beardParent != null)
        {
            // currentBeard is appended to here, not recreated, so it relies on the serialized list
            // Unity creates for the field.
            GetAllBeardDetails();
        }
        taskBeard = new List<BeardDetails>();
        // Needs LevelController.instance from an earlier scene; the task file named by the current
        // task is loaded from Resources and parsed into the target beard list.
        task = Resources.Load<TextAsset>(LevelController.instance.currentTask.taskTextAssetName);
        taskBeard = ReadFileAndStoreData(task);
        // Stays disabled until CanClickDoneButton is called.
        doneButton.interactable = false;
    }
    /// <summary>
    /// Whether the last press began over UI; it is kept between frames so drag and release handling
    /// know to skip rotation.
    /// </summary>
    bool isMouseOnUI;
    [Tooltip("Defines the maximum time between two taps to make it double tap")]
    [SerializeField] private float tapThreshold = 0.35f;
    float tapTimer;
    bool tap;
    void Update()
    {
        if (!isDollyCameraMoving)
        {
            // Runs before the press handling below, so the isMouseOnUI it reads still belongs to
            // the previous press.
            UpdateEditor();

            if (Input.GetMouseButtonDown(0))     // for touch begin.
            {
                PointerEventData ped = new PointerEventData(EventSystem.current);
                ped.position = Input.mousePosition;
                List<RaycastResult> results = new List<RaycastResult>();
                EventSystem.current.RaycastAll(ped, results);
                // No UI element was under the pointer, so the press goes to the 3D scene.
                if (results.Count <= 0)
                {
                    isMouseOnUI = false;
                    Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                    if (Physics.Raycast(ray, out hitforcheckRotate))
                    {
                        if (hitforcheckRotate.transform.tag == Tags.tools)
                        {
                            Transform hittedObject = null;
                            // The Tools component sits on the collider's parent or its
                            // grandparent, depending on how deep the tagged collider is nested.
                            if (hitforcheckRotate.transform.parent.GetComponent<Tools>())
                            {
                                hittedObject = hitforcheckRotate.transform.parent;
                            }
                            else
                            {
                                hittedObject = hitforcheckRotate.transform.parent.parent;
                            }
                            // Detaching lets the tool move in world space instead of following its
                            // old parent.
                            hittedObject.SetParent(null);
                            hittedObject.GetComponent<Tools>().IsSelected = true;
                            // The selected tool comes from the index last given to SelectTool, not
                            // from the object that was hit.
                            currentSelectedTools = (Utility.Tool)(currentActivatedTools);
                            OnTapTool?.Invoke();
                        }
                        else
                        {
                            currentSelectedTools = Utility.Tool.NONE;
                            // Any other press starts a face-rotation drag from this screen point.
                            cameraPosition.GetComponent<RotateFace>().initialPos = Input.mousePosition;
                        }
                    }
                    else
                    {
                        currentSelectedTools = Utility.Tool.NONE;
                        cameraPosition.GetComponent<RotateFace>().initialPos = Input.mousePosition;
                    }
                }
                else
                {
                    isMouseOnUI = true;
                }
        }
        // While the button is held, a selected tool gets OnSelectTool every frame; with no tool,
        // the drag rotates the face instead.
        if (Input.GetMouseButton(0) && !isMouseOnUI)
        {
                if(currentSelectedTools != Utility.Tool.NONE)
                {
                    OnSelectTool?.Invoke();
                }
                else
                {
            cameraPosition.GetComponent<RotateFace>().Calculate(Input.mousePosition);
        }
            }

        // Release notifies listeners only if a tool was picked up; currentSelectedTools is not
        // cleared here, only on the next press that misses a tool.
        if (Input.GetMouseButtonUp(0))
        {
                if(currentSelectedTools != Utility.Tool.NONE)
                {
                    OnDeselectTool?.Invoke();
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// Makes every button in alltoolButton interactable again.
    /// </summary>
    public void AllUitoolsDeactivate()
    {
        for (int i = 0; i < alltoolButton.Count; i++)
        {
            alltoolButton[i].interactable = true;
        }
    }

    private void GetAllBeardDetails()
    {
        // Rebuilt from the active children of beardParent, each given BeardType value 1; inactive
        // children are left out of both lists.
        allBeard = new List<BeardDetails>();
        for (int i = 0; i < beardParent.childCount; i++)
        {
            if (beardParent.GetChild(i).gameObject.activeInHierarchy)
            {
                allBeard.Add(new BeardDetails(beardParent.GetChild(i).gameObject.name,"1"));
                currentBeard.Add(new BeardDetails(beardParent.GetChild(i).gameObject.name, "1"));
            }
        }
    }

    public void CanClickDoneButton()
    {
        // Only ever switches the button on; nothing here turns it back off.
        if (!doneButton.IsInteractable())
        {
            doneButton.interactable = true;
        }
    }

    public List<BeardDetails> ReadFileAndStoreData(TextAsset task)
    {
        // Splits the text into lines of the form name-type. The loop stops one short of the piece
        // count, so text after the last newline is not read; each line that is read must contain a
        // hyphen, or nameAndType[1] throws.
        string[] all_Data = System.Text.RegularExpressions.Regex.Split(task.text, "\n");
        var detailsList = new List<BeardDetails>();
        for (int i = 0; i < all_Data.Length - 1; i++)
        {
            var nameAndType = System.Text.RegularExpressions.Regex.Split(all_Data[i], "-");
            detailsList.Add(new BeardDetails(nameAndType[0], nameAndType[1]));
        }
        return detailsList;
    }
    /// <summary>
    /// call when completed current lesson
    /// </summary>
    public void TaskCompleted()
    {
        // Tools are hidden first so no further input can change the result.
        DisableAllTool();

        float totalWorkDone = 0;
        // Type of the task the level is on, looked up by taskCounter.
        TaskType taskType = LevelController.instance.currentLevelObjective.allTask[LevelController.instance.taskCounter].taskType;
        switch (taskType)
        {
            case TaskType.BeardWash:
                // Wash score is the share of wash steps reached, so 3 of 4 gives 0.75 and fails;
                // only reaching the end counts as complete and scores 1.
                totalWorkDone =  ToolController.instance.ActiveToolIndex * 1f / ToolController.instance.uiTools.Count;
                if (ToolController.instance.ActiveToolIndex == ToolController.instance.uiTools.Count)
                {
                    LevelController.instance.UpdateTaskStatus(Utility.COMPLETE);
                    totalWorkDone = 1;
                }
                else
                {
                    LevelController.instance.UpdateTaskStatus(Utility.FAILED);
                }
                break;
        }
        if(taskType != TaskType.BeardWash)
        {
        // Shaving and cutting tasks are graded by comparing taskBeard, currentBeard and allBeard
        // through Utility.FindCommon and Utility.Difference; the results feed the score below.
        List<BeardDetails> common = Utility.FindCommon(taskBeard, currentBeard);
        /// this one is wrong beard
        List<BeardDetails> wrongBeard = Utility.Difference(currentBeard, common);
        /// this one is remeaning task beard in which player missing
        List<BeardDetails> missedBeard = Utility.Difference(taskBeard, currentBeard);

        List<BeardDetails> allCommon = Utility.FindCommon(allBeard, currentBeard);

        // If allCommon has as many entries as allBeard, the score is forced to 0.
        if (allCommon.Count == allBeard.Count)
        {
            totalWorkDone = 0;
        }
        else
        {
            // Missing every task piece scores 0, and so does missing more than half but not all.
            // taskBeard.Count / 2 is integer division, so with 7 task pieces, 4, 5 or 6 misses
            // score 0 while 3 misses do not.
            if (taskBeard.Count != 0 && missedBeard.Count == taskBeard.Count)
            {
                totalWorkDone = 0;
            }
            else if (missedBeard.Count > taskBeard.Count / 2 && missedBeard.Count < taskBeard.Count)
            {
                totalWorkDone = 0;
            }
            else
            {
                // Otherwise the score is the share of allBeard that is neither wrong nor missed:
                // 20 pieces with 2 wrong and 1 missed gives 17/20 = 0.85.
                totalWorkDone = (allBeard.Count - wrongBeard.Count - missedBeard.Count) * 1f / allBeard.Count;
            }
        }
         // 0.75 is the pass mark, so 0.85 passes and 0.7 fails.
         if (totalWorkDone < 0.75f)
            {
                LevelController.instance.UpdateTaskStatus(Utility.FAILED);
            }
            else
            {
                LevelController.instance.UpdateTaskStatus(Utility.COMPLETE);
                // After a passed full shave, the style name is saved and currentBeard is handed to
                // LevelController for use by a later task.
                if(taskType == TaskType.FullBeardShave)
                {
                    PlayerPrefs.SetString(Utility.LAST_BEARD_STYLE, beardParent.name);
                    LevelController.instance.currentBeardForBeardWash = currentBeard;
                }
            }
        }
        // Written for every task type, including wash.
        LevelController.instance.currentTask.percentageDone = totalWorkDone;
    }

    /// <summary>
    /// Holds input off until the dolly's path position reaches 3; it only polls that value and does
    /// not move the camera itself. The CinemachineBrain is then disabled so the main camera is no
    /// longer driven by Cinemachine, and listeners are told before input is re-enabled.
    /// </summary>
    private IEnumerator CheckCameraMove()
    {
        isDollyCameraMoving = true;
        while (vCam.GetCinemachineComponent<CinemachineTrackedDolly>().m_PathPosition < 3)
        {
            yield return null;
        }
        Camera.main.GetComponent<CinemachineBrain>().enabled = false;
        OnCompleteDollyCamera?.Invoke();
        isDollyCameraMoving = false;
    }

    public void DisableAllTool()
    {
        for (int i = 0; i < allTools.Count; i++)
        {
            // Missing or destroyed entries fail Unity's null check and are skipped.
            if (allTools[i])
            {
                allTools[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Shows only the chosen tool and records its index for the next tool pick-up in Update.
    /// </summary>
    public void SelectTool(int index)
    {
        currentActivatedTools = index;
        DisableAllTool();
        allTools[index].SetActive(true);
    }

    /// <summary>
    /// Instantiates the popup prefab at toolIndex under popUpParent, centered at scale one, and
    /// pauses the game by setting timeScale to 0, which stays in effect until other code changes
    /// it.
    /// </summary>
    public void ShowBuyPopUp(int toolIndex)
    {
        popUpParent.gameObject.SetActive(true);
        var popUp = Instantiate(allPopUp[toolIndex]);
        popUp.transform.SetParent(popUpParent);
        popUp.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        popUp.GetComponent<RectTransform>().localScale = Vector2.one;
        Time.timeScale = 0;
    }

    /// <summary>
    /// Only raises OnCompletePurchaseTool with the given name.
    /// </summary>
    public void BuyTool(string toolName)
    {
        OnCompletePurchaseTool?.Invoke(toolName);
    }

    #region Private_Methods

    /// <summary>
    /// Double-tap handling. A first press arms tap and records the time. A second press within
    /// tapThreshold (0.35 s by default) raycasts; if it hits a tool-tagged collider whose parent
    /// has no Tools component, that parent turns 180 degrees about its local y axis.
    /// </summary>
    private void UpdateEditor()
    {

        if (Input.GetMouseButtonDown(0))
        {
            if (Time.time < tapTimer + tapThreshold)
            {
                tap = false;

                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out hitforcheckRotate))
                {
                    if (!isMouseOnUI && hitforcheckRotate.transform.tag == Tags.tools && !hitforcheckRotate.transform.parent.GetComponent<Tools>())
                    {
                        if (TutorialController.instance != null)
                        {
                            // With a tutorial in the scene, the flip happens only from tutorial
                            // step 5 on, and it also calls TaskTutorials.
                            if (TutorialController.instance.tutorialstep >= 5)
                            {
                                TutorialController.instance.TaskTutorials();
                        Vector3 rot = hitforcheckRotate.transform.parent.localEulerAngles;
                        rot.y += 180;
                        hitforcheckRotate.transform.parent.localEulerAngles = rot;
                    }
                            }
                        else
                        {
                            Vector3 rot = hitforcheckRotate.transform.parent.localEulerAngles;
                            rot.y += 180;
                            hitforcheckRotate.transform.parent.localEulerAngles = rot;
                        }
                }
                // Returning skips the expiry check below, but only when the raycast hit something.
                return;
                }
            }
            else
            {
                    tap = true;
                    tapTimer = Time.time;
                }
        }

        // Drops a lone first tap once the window has passed, so a later press starts a new pair.
        if (tap && Time.time > tapTimer + tapThreshold)
        {
            tap = false;
        }
    }
    #endregion
}
