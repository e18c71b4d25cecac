/*
 * Backs one tool button. On enable it reads the tool's unlock flag from PlayerPrefs, keyed by the
 * enum name, and it reads the flag again whenever GameManager reports a tool purchase. Clicking a
 * locked tool opens the buy popup; clicking an unlocked one selects it, deactivates the tool UI
 * and disables this button.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class ToolDetails : MonoBehaviour
{
    public Utility.Tool toolName;
    public bool isUnlocked;
    public GameObject lockObj;

    void OnEnable()
    {
        Set(toolName.ToString());
        GameManager.instance.OnCompletePurchaseTool += Set;
    }

    void OnDisable()
    {
        GameManager.instance.OnCompletePurchaseTool -= Set;
    }

    public void OnClick()
    {
        if (TutorialController.instance!=null)
        {
            TutorialController.instance.TaskTutorials();
        }
        
        SoundController.instance.ButtonClickAudio();
        if (!isUnlocked)
        {
            // The enum's integer value is the tool id GameManager receives, so it depends on the
            // enum's order.
            GameManager.instance.ShowBuyPopUp((int)toolName);
        }
        else
        {
            GameManager.instance.SelectTool((int)toolName);
            GameManager.instance.AllUitoolsDeactivate();
            GetComponent<Button>().interactable = false;
        }
    }

    /// <summary>
    /// Ignores purchases of other tools, so buying RAZOR_2 leaves RAZOR_1 unchanged; a missing key
    /// reads 0, so tools start locked.
    /// </summary>
    void Set(string toolName)
    {
        if (toolName == this.toolName.ToString())
        {
            isUnlocked = Convert.ToBoolean(PlayerPrefs.GetInt(toolName, 0));
            if (lockObj != null)
            {
                lockObj.SetActive(!isUnlocked);
            }
        }
    }

}
