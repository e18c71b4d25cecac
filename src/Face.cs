/*
 * Outside level 1, puts the face material numbered by the saved NEXT_FACE value (default 1) on
 * this renderer and the eye renderer. It then saves a different random face number for the next
 * load.
 */
using UnityEngine;

public class Face : MonoBehaviour
{

    public Renderer eyeRederer;
    // Start is called before the first frame update
    void Start()
    {
        if (LevelController.instance.currentLevelObjective.levelNumber != 1)
        {
            ChangeMaterial();
        }
    }

    void ChangeMaterial()
    {
        Material material = Resources.Load("Material/Face " + PlayerPrefs.GetInt(Utility.NEXT_FACE, 1)) as Material;
        int nextFace = ProduceRandomNumber();
        PlayerPrefs.SetInt(Utility.NEXT_FACE, nextFace);
        GetComponent<Renderer>().material = material;
        eyeRederer.material = material;
    }

    int ProduceRandomNumber()
    {
        // Draws 1, 2 or 3; a draw equal to the saved face is redrawn.
        int y = Random.Range(1, 4);
        if (PlayerPrefs.GetInt(Utility.NEXT_FACE, 1) == y)
        {
            y = ProduceRandomNumber();

        }
        else
        {
            return y;
        }
        return y;
    }
}
