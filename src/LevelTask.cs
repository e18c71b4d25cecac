/*
 * Task panel for the current level. Each time it is enabled it picks the gameplay scene name for
 * the current task and stores it in Utility.GAME_PLAY. It then shows every task the level has,
 * with a done mark on completed ones and a glow on the current task. The next button loads that
 * scene and the back button returns to level selection.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class LevelTask : MonoBehaviour {

	public List<GameObject> allTask ;
	public Text LevelText ;

	public List<GameObject> glowImagetask;
	public List<GameObject> taskDoneSign;

	void OnEnable(){
		ShowTask();
	}

	public void NextButtonOnClick(){
		SoundController.instance.ButtonClickAudio();
		SceneManagement.instance.LoadScene(Utility.GAME_PLAY);
	}

	public void ShowTask(){

		//for changing game play according to task
		int levelNumber = LevelController.instance.currentLevelObjective.levelNumber;
		// Level 20 appears here and again below. With a HairCut task it takes this branch. With a
		// LongBeardCut task it falls to the third branch, giving "LongBeardcutWithRazor". With any
		// other task it falls back to the task type's enum name.
		if (levelNumber==10 || (levelNumber==20 && LevelController.instance.currentTask.taskType==TaskType.HairCut))
		{
			Utility.GAME_PLAY = "HairCutScissor";
		}
		else if (levelNumber==12||levelNumber==22) {
			if (LevelController.instance.currentTask.taskType==TaskType.LongBeardCut) {
				Utility.GAME_PLAY = "LongBeardCutwithScissor";
			}
			else
			{
				Utility.GAME_PLAY = LevelController.instance.currentLevelObjective.allTask[LevelController.instance.taskCounter].taskType.ToString();	
			}

		}else if (levelNumber==2||levelNumber==4||levelNumber==16||levelNumber==24||levelNumber==25||levelNumber==20) {
			if (LevelController.instance.currentTask.taskType==TaskType.LongBeardCut) {
				Utility.GAME_PLAY = "LongBeardcutWithRazor";
			}
			else
			{
				Utility.GAME_PLAY = LevelController.instance.currentLevelObjective.allTask[LevelController.instance.taskCounter].taskType.ToString();	
			}

		}
		else{
			Utility.GAME_PLAY = LevelController.instance.currentLevelObjective.allTask[LevelController.instance.taskCounter].taskType.ToString();	
		}
		//end

		LevelText.text = LevelController.instance.GetLevelNumber();

		// The TaskType integer value is the index into allTask, taskDoneSign and glowImagetask.
		// Those lists must be ordered by enum value and be long enough for the largest type used.
		// Task entries the level does not list are left as they already were.
		for (int i = 0; i < LevelController.instance.currentLevelObjective.allTask.Count; i++) {
			int foundIndx = (int)LevelController.instance.currentLevelObjective.allTask [i].taskType;
			allTask[foundIndx].SetActive(true);
			if (LevelController.instance.currentLevelObjective.allTask [i].status == Utility.COMPLETE) {
				taskDoneSign [foundIndx].SetActive (true);
			} else {
				taskDoneSign [foundIndx].SetActive (false);

			}
		}

		glowImagetask[(int)LevelController.instance.currentLevelObjective.allTask[LevelController.instance.taskCounter].taskType].SetActive(true);

	}

	public void BackButtonOnClick(){
		SoundController.instance.ButtonClickAudio();
		SceneManagement.instance.LoadScene(Utility.LEVEL_SELECTION);
	}
}
