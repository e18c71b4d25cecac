/*
 * Runs one shop entry. Buy plays a Unity Ads video for the "WatchVideo" item, spends coins to
 * unlock a tool when buyUsingCoin is set, and otherwise starts an in-app purchase. While enabled,
 * the entry listens to both the ad-finished event and the purchase event, and adds coinAmount to
 * ShopController's total when the reported name matches itemName. The close and shop buttons set
 * time back to normal, and the shop buttons save which scene the player came from.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopItem : MonoBehaviour
{

    public int coinAmount;
    public bool buyUsingCoin;
    public string itemName = string.Empty;
    public Text coinText;
    public GameObject notEnoughCoinPanel;
    public Text currencyText;

    void OnEnable()
    {
        // Subscribes here and unsubscribes in OnDisable, so only visible items credit coins; the
        // AdMob and UnityInApp singletons must already exist.
        AdMob.instance.OnUnityAdFinished += OnCompletePurchase;
        UnityInApp.instance.OnPurchaseComplete += OnCompletePurchase;

        coinText.text = coinAmount + " Coins";
        if (notEnoughCoinPanel)
        {
            notEnoughCoinPanel.SetActive(false);
        }
        if (currencyText)
        {
            // Shows a price string saved under "Currency " + itemName, or keeps the label's
            // current text if none has been saved.
            currencyText.text = PlayerPrefs.GetString("Currency " + itemName, currencyText.text);
        }

    }

    void OnDisable()
    {
        AdMob.instance.OnUnityAdFinished -= OnCompletePurchase;
        UnityInApp.instance.OnPurchaseComplete -= OnCompletePurchase;
    }


    public void Buy()
    {
        SoundController.instance.ButtonClickAudio();
        if (itemName == "WatchVideo")
        {
            AdMob.instance.ShowUnityAdd();
        }
        else if (buyUsingCoin)
        {
            // Coin path: deduct the price, save itemName as 1 (the unlock flag ToolDetails.Set
            // reads when itemName is a tool name), tell GameManager, then close the popup.
            if(GameManager.instance.TotalCoin>=coinAmount)
            {
                GameManager.instance.TotalCoin -= coinAmount;
                PlayerPrefs.SetInt(itemName,1);
                GameManager.instance.BuyTool(itemName);
                CloseButtonClicked();
            }
            else
            {
                Debug.Log("Not enough coin ");
                notEnoughCoinPanel.SetActive(true);
            }
        }
        else
        {
            UnityInApp.instance.BuyProduct(itemName);
        }
    }

    /// <summary>
    /// For example, a finished video reports "WatchVideo", so only the item named "WatchVideo" adds
    /// its coinAmount; all other enabled items ignore it.
    /// </summary>
    private void OnCompletePurchase(string itemName)
    {
        if (itemName == this.itemName)
        {
            ShopController.instance.TotalCoin += coinAmount;
        }
    }

    /// <summary>
    /// Resumes time, hides the popup parent and destroys this item's own object.
    /// </summary>
    public void CloseButtonClicked()
    {
        Time.timeScale = 1;
        GameManager.instance.popUpParent.gameObject.SetActive(false);
        DestroyObject(gameObject);
    }

    public void ShopButtonClicked()
    {
        Time.timeScale = 1;
        PlayerPrefs.SetString(Utility.LAST_STATE, Utility.MAIN_MENU);
        SceneManagement.instance.LoadScene(Utility.SHOP);
    }

    public void ShopButtonClickedFromGamePlay()
    {
        Time.timeScale = 1;
        PlayerPrefs.SetString(Utility.LAST_STATE, Utility.GAME_PLAY);
        SceneManagement.instance.LoadShopSceneFromGamePlay(Utility.SHOP);
        GameManager.instance.popUpParent.gameObject.SetActive(false);
        DestroyObject(gameObject);
    }
}
