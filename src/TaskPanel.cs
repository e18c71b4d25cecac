/*
 * Relays the task panel's animation-complete event to the GamePlay script.
 */
using UnityEngine;

public class TaskPanel : MonoBehaviour
{
    public GamePlay gamePlayScript;
    public void TaskPanelAnimComplete()
    {
        gamePlayScript.TaskPanelAnimComplete();
    }
}
