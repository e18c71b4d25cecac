/*
 * Sets up the newspaper-reading figure. It hides manNewspaper when the level has a single task, or
 * exactly two tasks with the current one a beard wash. Outside level 1 it applies the face
 * material saved under NEXT_FACE to both renderers, reading the saved number without changing it.
 */
using UnityEngine;

public class NewsPaperManFace : MonoBehaviour
{
    public Renderer eyeRederer;
    public GameObject manNewspaper;

    // Start is called before the first frame update
    void Start()
    {
        Secondpersonshown();
        if (LevelController.instance.currentLevelObjective.levelNumber != 1)
        {
            ChangeMaterial();
        }
    }

    void ChangeMaterial()
    {
        Material material = Resources.Load("Material/Face " + PlayerPrefs.GetInt(Utility.NEXT_FACE, 1)) as Material;

        GetComponent<Renderer>().material = material;
        eyeRederer.material = material;
    }

    void Secondpersonshown()
    {
        if (LevelController.instance.currentLevelObjective.allTask.Count > 1)
        {
            if (LevelController.instance.currentTask.taskType == TaskType.BeardWash && LevelController.instance.currentLevelObjective.allTask.Count == 2)
            {
                manNewspaper.SetActive(false);
            }
        }
        else
        {
            manNewspaper.SetActive(false);
        }
    }
}
