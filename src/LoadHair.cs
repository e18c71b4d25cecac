/*
 * At start, instantiates a beard prefab from Resources and registers its transform as
 * GameManager's beard parent. Levels 7, 19, 20 and 23 load the prefab at pathForTask2; every other
 * level loads the one at pathForOtherTask.
 */
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class LoadHair : MonoBehaviour
{
    public List<GameObject> hairTypes;
    public GameObject armature;
    public string pathForTask2 = string.Empty;
    public string pathForOtherTask = string.Empty;

    // Start is called before the first frame update
    void Start()
    {
        SelectHairTypes();
    }

    void SelectHairTypes()
    {
        GameObject beard = null;
        if (LevelController.instance.currentLevelObjective.levelNumber == 7 || LevelController.instance.currentLevelObjective.levelNumber == 19 
            || LevelController.instance.currentLevelObjective.levelNumber == 20 || LevelController.instance.currentLevelObjective.levelNumber == 23)
        {
            beard = Instantiate(Resources.Load(pathForTask2)) as GameObject;
        }

        else
        {
             beard = Instantiate(Resources.Load(pathForOtherTask)) as GameObject;

        }
        // A path that loads nothing makes Instantiate throw before this assignment.
        GameManager.instance.beardParent = beard.transform;
    }
}
