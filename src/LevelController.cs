/*
 * Keeps level and task progress across scenes. A single persistent instance holds the chosen
 * level's tasks and the current task index, and writes unlock flags to PlayerPrefs. Level buttons
 * start a level from a copied LevelObjective, gameplay writes status and scores into the current
 * Task, and the next button steps through the tasks and loads the matching scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

[System.Serializable]
public class LevelObjective
{
    public int levelNumber;
    public List<Task> allTask;
}

public enum TaskType { FullBeardShave, LongBeardCut, HairCut, BeardWash }

[System.Serializable]
public class Task
{
    public TaskType taskType;
    public float totalTime;
    public string taskSpriteName;
    public string taskTextAssetName;
    public int coinEarnedAmount;
    public string status;
    public float percentageDone;
    public float timeTaken;
    public List<int> washtool;
}

public class LevelController : MonoBehaviour
{
    #region Public_Declaration
    public static LevelController instance;

    public List<LevelObjective> allLevelObjective;
    public LevelObjective currentLevelObjective;
    public Task currentTask;

    public int taskCounter;
    public Sprite currentTaskSprite;

    public List<BeardDetails> currentBeardForBeardWash;
    #endregion
    #region Unity_Methods
    void Awake()
    {
        // A second copy made when a scene reloads destroys itself, so the first one and its
        // progress survive.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            Application.targetFrameRate = 60;
            // The key is built by string concatenation; level 1 is always marked unlocked.
            PlayerPrefs.SetInt(Utility.LEVEL_NUMBER + 1, 1);
        }
    }
    #endregion

    #region Public_Methods
    public void LevelButtonClicked(int index)
    {
        taskCounter = 0;
        SoundController.instance.BackgroundMusicPlay();
        // index is 1-based. The JSON round-trip copies the objective, so statuses and scores
        // written during play leave allLevelObjective unchanged.
        currentLevelObjective = DeepCopy<LevelObjective>(allLevelObjective[index-1]);
        currentTask = currentLevelObjective.allTask[0];
        // Level 1 opens the animation scene first; other levels go straight to the task scene.
        if(index == 1)
        {
            SceneManagement.instance.LoadScene(Utility.ANIMATION);
        }
        else
        {
            SceneManagement.instance.LoadScene(Utility.LEVEL_TASK);
        }
    }

    public void CheckLevelComplete()
    {
        // Unlocks run only on the level's last task, and LAST_UNLOCKED_LEVEL is only ever raised.
        if (currentLevelObjective.allTask.Count == taskCounter + 1)
        {
            PlayerPrefs.SetInt(Utility.LEVEL_NUMBER + (instance.currentLevelObjective.levelNumber + 1), 1);
            if (instance.currentLevelObjective.levelNumber + 1 > PlayerPrefs.GetInt(Utility.LAST_UNLOCKED_LEVEL))
            {
                PlayerPrefs.SetInt(Utility.LAST_UNLOCKED_LEVEL, instance.currentLevelObjective.levelNumber + 1);
            }
        }
    }
    public void NextButtonClicked()
    {
        taskCounter++;
        // Past the last task, the counter is reset and level selection is loaded.
        if (currentLevelObjective.allTask.Count > taskCounter)
        {
            currentTask = currentLevelObjective.allTask[taskCounter];
            SceneManagement.instance.LoadScene(Utility.LEVEL_TASK);
        }
        else
        {
            taskCounter = 0;
            SceneManagement.instance.LoadScene(Utility.LEVEL_SELECTION);
        }
    }

    public string GetLevelNumber()
    {
        // Pads to two digits, so level 7 reads "Level : 07".
        return "Level : " + currentLevelObjective.levelNumber.ToString("00");
    }

    public void UpdateTaskStatus(string status)
    {
        currentTask.status = status;
        // currentTask is normally the same object as allTask[taskCounter], since both are set from
        // that list.
        currentLevelObjective.allTask[taskCounter].status = status;
    }
    
    /// <summary>
    /// JsonUtility keeps only public or serialized fields, so anything else is lost in the copy.
    /// </summary>
    public static T DeepCopy<T>(T item)
    {
        string json = JsonUtility.ToJson(item);
        return JsonUtility.FromJson<T>(json);
    }
    #endregion
}
