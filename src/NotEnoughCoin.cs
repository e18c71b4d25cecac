/*
 * Button handler that opens the shop scene, with no click sound.
 */
using UnityEngine;

public class NotEnoughCoin : MonoBehaviour
{
    public void ShopButtonClicked()
    {
        SceneManagement.instance.LoadScene(Utility.SHOP);
    }
}
