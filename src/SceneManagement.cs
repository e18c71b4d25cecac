/*
 * Persistent fader that wraps scene loads. It drives the fade animator, waits until the fade image
 * is fully opaque, then loads; when Unity reports the new scene, it fades back out and hides the
 * image. Single loads replace the scene, while the shop path loads additively and pauses the game
 * once the fade clears. lastState records the scene that was active before each load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SceneManagement : MonoBehaviour
{
    public static SceneManagement instance;
    public Image fadeImage;
    public Animator anim;

    public Sprite screenShotImage;
    public string lastState;
    #region Unity_Methods
    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            // Only the surviving instance subscribes, so sceneLoaded is handled once.
            SceneManager.sceneLoaded += OnOpenScene;
        }
    }
    private void OnDisable()
    {
        SceneManager.sceneLoaded -= OnOpenScene;
    }
    void OnOpenScene(Scene scene, LoadSceneMode mode)
    {
        if(mode == LoadSceneMode.Single)
        {
            StartCoroutine(LoadedScene());
        }
        else if(mode == LoadSceneMode.Additive)
        {
            StartCoroutine(LoadedScene2());
        }
    }
    #endregion


    #region Public_Methods
    public void LoadScene(string sceneName)
    {
        // A banner ad is requested on every scene change.
        AdMob.instance.ShowBannerAd();
        StartCoroutine(StartLoadScene(sceneName));
    }

    IEnumerator StartLoadScene(string sceneName)
    {
        lastState = SceneManager.GetActiveScene().name;
        fadeImage.gameObject.SetActive(true);
        anim.SetInteger("fade", 2);
        // Waits for alpha to be exactly 1, so the fade animation must end at full opacity.
        yield return new WaitUntil(() => fadeImage.color.a == 1);
        SceneManager.LoadScene(sceneName);
    }

    public void LoadShopSceneFromGamePlay(string scenename)
    {
        AdMob.instance.ShowBannerAd();
        StartCoroutine(ShopSceneFromGameplay(scenename));
    }

    IEnumerator ShopSceneFromGameplay(string sceneName)
    {
        lastState = SceneManager.GetActiveScene().name;
        fadeImage.gameObject.SetActive(true);
        anim.SetInteger("fade", 2);
        yield return new WaitUntil(() => fadeImage.color.a == 1);
        // The additive load keeps the gameplay scene underneath.
        SceneManager.LoadScene(sceneName, LoadSceneMode.Additive);
    }


    IEnumerator LoadedScene()
    {
        anim.SetInteger("fade", 1);
        yield return new WaitUntil(() => fadeImage.color.a == 0);
        fadeImage.gameObject.SetActive(false);
    }
    IEnumerator LoadedScene2()
    {
        anim.SetInteger("fade", 1);
        yield return new WaitUntil(() => fadeImage.color.a == 0);
        fadeImage.gameObject.SetActive(false);
        // Pauses the game under the additive scene once the fade out finishes.
        Time.timeScale = 0;
    }
    #endregion
}
