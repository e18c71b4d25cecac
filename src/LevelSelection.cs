/*
 * Level select screen. The TotalCoin property shows and saves the coin total, the buttons open the
 * shop or the main menu, and the scissor marker is placed on the last unlocked level's button.
 * Levels sit in groups of ten under the parentOfLevel entries. Two helpers mark levels 1 to 25
 * unlocked or lock levels 2 to 25.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelSelection : MonoBehaviour
{
    public Text totalCoinText;

    private int totalCoin;
    public GameObject viewport;
    public GameObject scissorImage;
    public List<GameObject> parentOfLevel;

    /// <summary>
    /// Every assignment updates the label and saves to PlayerPrefs at once.
    /// </summary>
    public int TotalCoin
    {
        get { return totalCoin; }
        set
        {
            totalCoin = value;
            totalCoinText.text = totalCoin.ToString();
            PlayerPrefs.SetInt(Utility.COIN, totalCoin);
        }
    }

    #region Unity Callback
    private void OnEnable()
    {
        TotalCoin = PlayerPrefs.GetInt(Utility.COIN, 0);
    }
    void Start()
    {
        SetScissorAnim();
    }

    #endregion

    #region Button CallBack

    public void ShopButtonClicked()
    {
        SoundController.instance.ButtonClickAudio();
        // Stores level selection as the last state before the shop opens.
        PlayerPrefs.SetString(Utility.LAST_STATE, Utility.LEVEL_SELECTION);
        SceneManagement.instance.LoadScene(Utility.SHOP);
    }

    public void BackButtonClicked()
    {
        SoundController.instance.ButtonClickAudio();
        SceneManagement.instance.LoadScene(Utility.MAIN_MENU);
    }
    #endregion

    void SetScissorAnim()
    {
        // Converts the 1-based saved level to 0-based; for example, level 23 becomes 22, which is
        // group 2, child 2.
        int lastUnlockedLevel = PlayerPrefs.GetInt(Utility.LAST_UNLOCKED_LEVEL, 1) - 1;
        int parentIndex = lastUnlockedLevel / 10;
        int childIndex = lastUnlockedLevel % 10;
        Transform levelParent = parentOfLevel[parentIndex].transform.GetChild(childIndex);
        scissorImage.transform.SetParent(levelParent);
        scissorImage.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
    }
    public void UnlockAllLevel()
    {
        for (int i = 1; i < 26; i++)
        {
            PlayerPrefs.SetInt(Utility.LEVEL_NUMBER + (i), 1);
            PlayerPrefs.SetInt(Utility.LAST_UNLOCKED_LEVEL,25);
        }
    }
    public void LockAllLevel()
    {
        for (int i = 2; i < 26; i++)
        {
            PlayerPrefs.SetInt(Utility.LEVEL_NUMBER + (i), 0);
            PlayerPrefs.SetInt(Utility.LAST_UNLOCKED_LEVEL, 1);
        }
    }
}
