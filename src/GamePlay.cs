/*
 * Runs the gameplay HUD. When GameManager reports the dolly intro finished, it shows the panel and
 * starts the timer, adding the tutorial on level 1. Buttons pick one tool at a time or pause,
 * resume, restart and leave, using Time.timeScale and scene loads. CompleteTask, also raised by
 * the beard-wash event, stops the timer, records and grades the result, captures a screenshot and
 * loads the task-complete scene. Task panel zoom runs through an Animator whose end event, relayed
 * by TaskPanel, flips the zoom state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GamePlay : MonoBehaviour
{
    public Transform toolParentInUI;
    public List<GameObject> allTools;
    public GameObject gamePlayPanel;
    public GameObject tutorialPanel;
    public Animator handAnimator;
    public Timer timeScript;
    public GameObject pausePanel;
    public Text levelNoText;
    public Image taskImage;

    public GameObject taskPanelOverlay;
    public Animator taskPanel;
    /// <summary>
    /// Zoom state flips only in TaskPanelAnimComplete; the playing flag blocks clicks until then.
    /// </summary>
    public bool isTaskPanelZoomedIn;
    public bool isTaskPanelAnimPlaying;

    public CanvasScaler canvasScaler;
    private Vector2 nativeSize;

    #region Events registration
    private void OnEnable()
    {
        GameManager.instance.OnCompleteDollyCamera += ActivateUiPanel;
        // The beard-wash subscription is made only when a ToolController exists in the scene.
        if (ToolController.instance != null)
        {
            ToolController.instance.OnCompleteBeardWash += CompleteTask;
        }
    }
    #endregion
    private void Awake()
    {
        PlayerPrefs.SetString(Utility.LAST_STATE, Utility.GAME_PLAY);
    }
    // Start is called before the first frame update
    void Start()
    {
        levelNoText.text = LevelController.instance.GetLevelNumber();
        // Loads the task sprite by name and keeps it on LevelController as well as showing it.
        taskImage.sprite = LevelController.instance.currentTaskSprite = Resources.Load<Sprite>(LevelController.instance.currentTask.taskSpriteName);
    }
    /// <summary>
    /// Hides every tool, then shows only the chosen one; the index is also saved on GameManager.
    /// </summary>
    public void SelectTool(int index)
    {
        GameManager.instance.currentActivatedTools = index;
        for (int i = 0; i < allTools.Count; i++)
        {
            allTools[i].SetActive(false);
        }
        allTools[index].SetActive(true);
    }

    public void ActivateUiPanel()
    {
        gamePlayPanel.SetActive(true);
        timeScript.StartTimer(LevelController.instance.currentTask.totalTime);
        if (LevelController.instance.currentLevelObjective.levelNumber == 1)
        {
            tutorialPanel.SetActive(true);
        }
    }

    public void CompleteTask()
    {
        // Undoes both a pause and the time-up freeze that Timer sets.
        Time.timeScale = 1;
        timeScript.StopTimer();
        SoundController.instance.ButtonClickAudio();
        SoundController.instance.TimerSound(false);
        // Elapsed time: for example, a total of 60 with 18.5 left records 41.5.
        LevelController.instance.currentTask.timeTaken = LevelController.instance.currentTask.totalTime - timeScript.timeLeft;

        // Without a hair tool controller, GameManager handles completion; otherwise the hair
        // result is graded here.
        if (HairToolController.instance == null)
        {
            GameManager.instance.TaskCompleted();
        }
        else
        {
            LevelController.instance.currentTask.percentageDone = HairToolController.instance.CalculatingResult();
            // A result below 0.75 fails; exactly 0.75 passes.
            if (LevelController.instance.currentTask.percentageDone < 0.75)
            {
                LevelController.instance.UpdateTaskStatus(Utility.FAILED);
            }
            else
            {
                LevelController.instance.UpdateTaskStatus(Utility.COMPLETE);
            }
            GameManager.instance.DisableAllTool();
        }
        StartCoroutine(TakeSnapShot());
        SceneManagement.instance.LoadScene(Utility.TASK_COMPLETE);
    }
    #region Button_CLICK

    public void PauseButtonClicked()
    {
        SoundController.instance.ButtonClickAudio();
        pausePanel.SetActive(true);
        Time.timeScale = 0;
    }

    public void MenuButtonClicked()
    {
        SoundController.instance.ButtonClickAudio();
        Time.timeScale = 1;
        SceneManagement.instance.LoadScene(Utility.MAIN_MENU);
    }

    public void ResumeButtonClicked()
    {
        SoundController.instance.ButtonClickAudio();
        Time.timeScale = 1;
        pausePanel.SetActive(false);
    }
    public void RestartButtonClicked()
    {
        SoundController.instance.ButtonClickAudio();
        Time.timeScale = 1;
        SceneManagement.instance.LoadScene(Utility.GAME_PLAY);
    }

    public void TaskPanelClicked()
    {
        if (!isTaskPanelAnimPlaying)
        {
            // Converts the negated zoom flag to 1 to zoom in, or to 0 to zoom out.
            taskPanel.SetInteger("ZoomAmount", System.Convert.ToInt32(!isTaskPanelZoomedIn));
            isTaskPanelAnimPlaying = true;
            taskPanelOverlay.SetActive(true);
            if (TutorialController.instance!=null)
            {
                // Only tutorial steps 1 and 11 react to a task panel tap.
                if (TutorialController.instance.tutorialstep == 11||TutorialController.instance.tutorialstep==1)
                {
                    TutorialController.instance.TaskTutorials();
                }
            }
        }
    }

    /// <summary>
    /// Called through TaskPanel when the zoom animation ends; the overlay stays visible only while
    /// zoomed in.
    /// </summary>
    public void TaskPanelAnimComplete()
    {
        isTaskPanelAnimPlaying = false;
        isTaskPanelZoomedIn = !isTaskPanelZoomedIn;
        taskPanelOverlay.SetActive(isTaskPanelZoomedIn);
    }
    IEnumerator TakeSnapShot()
    {
        // Hides the panels so the capture shows only the scene.
        timeScript.timeUpPanel.SetActive(false);
        gamePlayPanel.SetActive(false);
        // ReadPixels needs the finished frame, so the capture waits for end of frame.
        yield return new WaitForEndOfFrame();
        Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        texture.Apply();
        Sprite sp = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        SceneManagement.instance.screenShotImage = sp;
    }
    #endregion
}
