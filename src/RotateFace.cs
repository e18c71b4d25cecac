using UnityEngine;

/// <summary>
/// Turns this object about its y axis by the sideways move of a drag.
/// </summary>
public class RotateFace : MonoBehaviour
{
    public Vector3 initialPos;
    public float rotateSpeed = 0.2f;

    public void Calculate(Vector3 currentPos)
    {
        float move = currentPos.x - initialPos.x;
        Vector3 rot = transform.localEulerAngles;
        rot.y += move * rotateSpeed;
        transform.localEulerAngles = rot;
        initialPos = currentPos;
        // The tutorial waits at step 2 until the face is swiped.
        if (move != 0 && TutorialController.instance != null && TutorialController.instance.tutorialstep == 2)
        {
            TutorialController.instance.TaskTutorials();
        }
    }
}
