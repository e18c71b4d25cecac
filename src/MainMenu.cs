/*
 * Main menu controller. Start reads the saved sound and music settings, setting them to 1 when
 * they are missing, and applies them through SoundController. Escape shows or hides the quit
 * dialog and pauses or resumes time. The buttons play a click, load the level-selection or shop
 * scene, open store pages, quit the app, or slide the settings panel through its animator.
 */
using System.Collections;
using UnityEngine;

using UnityEngine.UI;

public class MainMenu : MonoBehaviour {

	public Animator anim;
	public Animation animclip;

	public Sprite[] musicSprite;
	public Sprite[] soundSprite;
	public Button soundButton;
	public Button musicButton;

	private bool isSettingPanelOpen = false;
	public bool canClickSetting = true;

	private float animLength = 1;

	public GameObject quitCanvas;

	void Start(){
		
		///For sound
		if (PlayerPrefs.GetInt(Utility.Sound, -1) == -1) {
			//sound is On
			PlayerPrefs.SetInt(Utility.Sound, 1);
		}

		// The flag is set to the inverse of the saved value before SoundButtonClicked is called.
		// The sprite index comes from that inverted flag: a saved 1 gives false, so index 0.
		SoundController.instance.isSoundOn = !System.Convert.ToBoolean(PlayerPrefs.GetInt(Utility.Sound));
		soundButton.image.sprite = soundSprite[System.Convert.ToInt32(SoundController.instance.isSoundOn)];
		SoundController.instance.SoundButtonClicked();
		//end

		///For music
		if (PlayerPrefs.GetInt(Utility.Music, -1) == -1) {
			//music is On
			PlayerPrefs.SetInt(Utility.Music, 1);
		}

		SoundController.instance.isMusicOn = !System.Convert.ToBoolean(PlayerPrefs.GetInt(Utility.Music));
		musicButton.image.sprite = musicSprite[System.Convert.ToInt32(SoundController.instance.isMusicOn)];
		SoundController.instance.MusicButtonClicked();
		///end

	}	
	void Update(){
		// Time.timeScale is 0 while the quit dialog is open and is set back to 1 when it closes by
		// Escape or the No button.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (quitCanvas.activeInHierarchy) {
				quitCanvas.SetActive (false);
				Time.timeScale = 1;
			} else {
				quitCanvas.SetActive (true);
				Time.timeScale = 0;
			}
		}
	}
	public void YesButtonClicked(){
		SoundController.instance.ButtonClickAudio();
		Application.Quit ();
	}

	public void NoButtonClicked(){
		SoundController.instance.ButtonClickAudio();
		quitCanvas.SetActive (false);
		Time.timeScale = 1;
	}

	public void PlayButtonClicked(){
		SoundController.instance.ButtonClickAudio();
		SceneManagement.instance.LoadScene(Utility.LEVEL_SELECTION);

		
	}
	//click at shop button
	public void ShopButtonClicked(){
		SoundController.instance.ButtonClickAudio();
		PlayerPrefs.SetString(Utility.LAST_STATE, Utility.MAIN_MENU);
		
		SceneManagement.instance.LoadScene(Utility.SHOP);
	}
	//click at setting button
	public void SettingButtonClicked(){
		
		if (canClickSetting) {
			SoundController.instance.ButtonClickAudio();
			canClickSetting = false;
			// StartCoroutine runs PlayAnimation up to its first yield before the flag flips on the
			// next line. So a closed panel (false) sends isOpen = 1. canClickSetting blocks
			// further clicks for animLength seconds.
			StartCoroutine (PlayAnimation ());
			isSettingPanelOpen = !isSettingPanelOpen;

		}
	}
	IEnumerator PlayAnimation(){
		
		anim.SetInteger ("isOpen", System.Convert.ToInt32(!isSettingPanelOpen));
		// WaitForSeconds runs on scaled time. While Escape has paused time, the settings button
		// stays locked.
		yield return new WaitForSeconds (animLength);
		canClickSetting = true;

	}
	//click at rate button
	public void RateButtonClicked(){
		SoundController.instance.ButtonClickAudio();
		Application.OpenURL("market://details?id=co.elsalio.barber.shop.simulator3d");
	}
	//click at more Game button
	public void MoreGamesButtonClicked(){
		SoundController.instance.ButtonClickAudio();
		Application.OpenURL("market://search?q=pub:calneLia");
	}


	//click at music button
	public void MusicButtonClicked(){
		SoundController.instance.ButtonClickAudio();
		// The sprite uses isMusicOn as it stands before SoundController's MusicButtonClicked is
		// called.
		musicButton.image.sprite = musicSprite[System.Convert.ToInt32(SoundController.instance.isMusicOn)];
		SoundController.instance.MusicButtonClicked();

	}
	//click at sound button
	public void SoundButtonClicked(){
		SoundController.instance.ButtonClickAudio();
		soundButton.image.sprite = soundSprite[System.Convert.ToInt32(SoundController.instance.isSoundOn)];
		SoundController.instance.SoundButtonClicked();
	}



}
