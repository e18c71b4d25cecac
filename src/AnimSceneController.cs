/*
 * Exposes one method that asks the SceneManagement singleton to load the level task scene.
 */
using UnityEngine;

public class AnimSceneController : MonoBehaviour
{
	public void LoadLevelTask ()
	{
		SceneManagement.instance.LoadScene (Utility.LEVEL_TASK);
	}
}
