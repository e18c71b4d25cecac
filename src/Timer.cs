/*
 * Counts timeLeft down each frame after StartTimer and shows it as minutes and seconds. At 15
 * seconds or less it starts the warning sound and the TimeUp animation once. At zero it stops
 * sounds, shows the time-up panel, hides any tutorial, freezes the game with timeScale 0 and
 * clears the selected tool. StopTimer only halts counting.
 */
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour
{
    public Text timerText;
    public GameObject timeUpPanel;
    public Animator timeUpAnim;
    bool playAnimOnce;
    bool canStart;
    public float timeLeft = 60f;

    private void Update()
    {
        if (canStart)
        {
            if (timeLeft > 0)
            {
                timeLeft -= Time.deltaTime;
                // For example, 75.4 seconds gives 75 / 60 = 1 minute and a remainder of 15.4,
                // which displays as 01:15.
                string min = ((int)timeLeft / 60).ToString("00");
                string sec = (timeLeft % 60).ToString("00");
                timerText.text = min + ":" + sec;
                if (timeLeft <= 15 && playAnimOnce == false)
                {
                    SoundController.instance.TimerSound(true);
                    timeUpAnim.SetBool("TimeUp",true);
                    playAnimOnce = true;
                }
                if (timeLeft <= 0)
                {
                    SoundController.instance.TimerSound(false);
                    SoundController.instance.StopAudioSourceForSound(false);
                    Debug.Log("GameOver");
                    canStart = false;
                    timeUpPanel.SetActive(true);
                    if (TutorialController.instance != null)
                    {
                        TutorialController.instance.gameObject.SetActive(false);
                    }
                    Time.timeScale = 0;
                    GameManager.instance.currentSelectedTools = Utility.Tool.NONE;
                }
            }
        }
    }

    public void StartTimer(float totalTime)
    {
        timeLeft = totalTime;
        canStart = true;
    }

    public void StopTimer()
    {
        canStart = false;
    }
}
