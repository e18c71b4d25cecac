/*
 * Keeps the player's coin total in step across the field, the on-screen text and PlayerPrefs, and
 * handles leaving the shop; Start pushes the saved total through the setter so the text is filled.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ShopController : MonoBehaviour
{
    public static ShopController instance;
    public GameObject overlay;

    public Text totalCoinText;
    int totalCoin;
    public int TotalCoin
    {
        get
        {
            return totalCoin;
        }
        set
        {
            totalCoin = value;
            totalCoinText.text = totalCoin.ToString();
            PlayerPrefs.SetInt(Utility.COIN, totalCoin);
        }
    }

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // this is  to refresh totoal  coin  when  player  open  shop  scene 
        TotalCoin = PlayerPrefs.GetInt(Utility.COIN, 0);
    }

    public void BackButtonClicked()
    {
        SoundController.instance.ButtonClickAudio();
        // Coming from gameplay, time resumes, the shop scene is unloaded to return to the game,
        // and the game's total is reloaded from the saved value; otherwise the saved last scene is
        // loaded instead.
        if (PlayerPrefs.GetString(Utility.LAST_STATE, Utility.MAIN_MENU) == Utility.GAME_PLAY)
        {
            Time.timeScale = 1;
            SceneManager.UnloadSceneAsync(Utility.SHOP);
            GameManager.instance.TotalCoin = PlayerPrefs.GetInt(Utility.COIN, 0);
        }
        else
        {
            SceneManagement.instance.LoadScene(PlayerPrefs.GetString(Utility.LAST_STATE, Utility.MAIN_MENU));
        }
    }
}
