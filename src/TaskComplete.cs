/*
 * Result screen for one task. It shows the screenshot, level number, task image and status, then
 * counts up the values in a chain of coroutines. Accuracy runs first, then time taken, then coins
 * earned. Last, the coin icon flies to the counter, the coin total changes and is saved, an
 * interstitial shows and the bottom buttons unlock. A level-25 finish may open the congratulation
 * panel once. After returning from the shop, the values are set without animation and the coin
 * total is not changed again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class TaskComplete : MonoBehaviour {
	/// <summary>
	/// Variable
	/// </summary>
	// Images

	public Image screenShotImage;
	public Image taskDefaultFaceImage;
	public Image taskImage;
	public Text levelNoText;
	public Text taskStatusText;

	public Text totalCoinText;

	public Text accuracyText;
	public Image accuracyImage;
	public Text timeTaken;
	public Text coinEarned;

	public GameObject nextButton;
	public GameObject coinEarnedObj;

	public Text coinearnedButtonText;
	public float speed = 35f;

	public GameObject congratulationPanel;

	public GameObject downPanel;
	public List<Button> downPanelButtons;

	public Sprite[] defaultFace;

	private int totalCoin;
	/// <summary>
	/// Every set refreshes the counter text and writes the value to PlayerPrefs.
	/// </summary>
	public int TotalCoin{
		set{
			totalCoin = value;
			totalCoinText.text = totalCoin.ToString ();
			PlayerPrefs.SetInt (Utility.COIN, totalCoin);
		}
		get{
			return totalCoin;
		}
	}

	public Transform coinAnimation,coinlooseAnimation;

	LevelController mLevelController;
	/// <summary>
	/// UnityEvent
	/// </summary>
	/// 
	void OnEnable(){
		// OnEnable runs before Start, so the cached controller is ready for SetParameter.
		mLevelController = LevelController.instance;
	}
	// Use this for initialization
	void Start () {

		// The width is fixed at 852 and the height keeps the screen's aspect. A 1080 by 1920
		// screen gives 1920 / 1080 × 852 ≈ 1514.7.
		screenShotImage.GetComponent<RectTransform>().sizeDelta = new Vector2(852, 
			Screen.height * 1.0f / Screen.width * 852);
		screenShotImage.sprite = SceneManagement.instance.screenShotImage;

		// The bottom buttons stay locked until MoveCoinAnim or SetValueWithNoAnimation unlocks
		// them.
		TotalCoin = PlayerPrefs.GetInt (Utility.COIN, 0);
		foreach (Button button in downPanelButtons) {
			button.interactable = false;
		}
		SetParameter ();
	}
	void SetParameter(){
		levelNoText.text = mLevelController.GetLevelNumber ();
		taskImage.sprite = mLevelController.currentTaskSprite;
		taskDefaultFaceImage.sprite = defaultFace [(int)mLevelController.currentTask.taskType];
		EnableDisableComponent (mLevelController.currentTask.status);
	}
	void EnableDisableComponent(string status){
		//title status . nextbutton
		if (status == Utility.COMPLETE) {
			SoundController.instance.WinPlaySoud ();
			nextButton.SetActive (true);
			coinEarnedObj.SetActive (true);
			taskStatusText.text = "Task Completed";
			mLevelController.CheckLevelComplete ();

		} else {
			SoundController.instance.looseplaysound ();
			nextButton.SetActive (false);
			taskStatusText.text = "Task Failed";
			coinearnedButtonText.text = "Coin lost";
		}

		//animation
		if (SceneManagement.instance.lastState != Utility.SHOP) {
			
			StartCoroutine (MoveAccuracy (mLevelController.currentTask.percentageDone));

		} else {
			SetValueWithNoAnimation ();
		}
	}

	public void PlayCoinSound(){
		
		if (mLevelController.currentTask.status == Utility.COMPLETE) {
			SoundController.instance.CoinAddSound ();
		}
		else{
			SoundController.instance.CoinRemoveSound ();
		}
	}
	public int EarnedCoin(){
		
		if (mLevelController.currentTask.status == Utility.COMPLETE) {
			// A full reward needs 100% accuracy and a time under twice the allowed time. With
			// totalTime 60, 100 seconds earns coinEarnedAmount, while 130 seconds, or 95%
			// accuracy, earns 5.
			if (mLevelController.currentTask.percentageDone == 1 && mLevelController.currentTask.timeTaken < mLevelController.currentTask.totalTime * 2) {

				return mLevelController.currentTask.coinEarnedAmount;
			}else {
				return 5;
			}
		} else {
			// A failed task loses the same amount.
			return -mLevelController.currentTask.coinEarnedAmount;
		}
	}

	/// <summary>
	/// Public Method
	/// </summary>

	public void MenuButtonClicked(){
		SoundController.instance.ButtonClickAudio();
		SoundController.instance.BackgroundMusicPlay ();
		SceneManagement.instance.LoadScene (Utility.MAIN_MENU);
	}

	public void RePlayButtonClicked(){
		SoundController.instance.ButtonClickAudio();
		SoundController.instance.BackgroundMusicPlay ();
		SceneManagement.instance.LoadScene (Utility.GAME_PLAY);
	}
	public void NextButtonClicked(){
		SoundController.instance.ButtonClickAudio();
		SoundController.instance.BackgroundMusicPlay ();
		mLevelController.NextButtonClicked ();
	}

	//click at shop button
	public void ShopButtonClicked(){
		SoundController.instance.ButtonClickAudio();
		PlayerPrefs.SetString(Utility.LAST_STATE, Utility.TASK_COMPLETE);
		SceneManagement.instance.LoadScene(Utility.SHOP);
	}
	/// <summary> 
	/// Private Method
	/// </summary>
	/// <param name="coinValue">Coin value.</param>


	IEnumerator MoveCoinAnim(int coinValue){

		Vector3 endPoint = new Vector3 (60, 40, coinAnimation.position.z);
		// The icon moves at speed units per second until it is within one unit of the fixed end
		// point.
		while (Vector3.Distance (coinAnimation.position, endPoint) > 1f) {
			coinAnimation.position = Vector3.MoveTowards (coinAnimation.position, endPoint, speed * Time.deltaTime);
			yield return null;
		}

		yield return null;
		coinAnimation.gameObject.SetActive (false);
		TotalCoin += coinValue;
		// A loss cannot drive the saved total below zero. Each of these assignments also saves
		// through the property.
		if (TotalCoin < 0) {
			TotalCoin = 0;
		}
		
		AdMob.instance.ShowInterstitial ();
		foreach (Button button in downPanelButtons) {
			button.interactable = true;
		}
		CongoPageEnable ();
	}

	IEnumerator MoveAccuracy(float accuracyValue){
		float counter = 0;

		// The fill rises by 0.05 per frame. A value of 0.8 takes about 16 frames, then is set
		// exactly so float drift cannot leave it short.
		while(counter <= accuracyValue){

			accuracyImage.fillAmount = counter;
			accuracyText.text = (100*accuracyImage.fillAmount).ToString("00") + " %";
			counter += 0.05f;
			yield return null;
		}
		accuracyImage.fillAmount = accuracyValue;

		accuracyText.text = (100*accuracyImage.fillAmount).ToString("00") + " %";
		StartCoroutine (TimerAnim (mLevelController.currentTask.timeTaken));


	}

	IEnumerator TimerAnim(float timeValue){

		float timeLeft = 0;
		string min = string.Empty;
		string sec = string.Empty;
		// This local speed hides the field. Stepping by timeValue per second makes the count-up
		// last about one second whatever the time. A value of 90 ends at "01 : 30".
		float speed = timeValue ; 
		while (timeLeft < timeValue) {
			timeLeft += speed * Time.deltaTime;
			min = ((int)timeLeft / 60).ToString("00");
			sec = (timeLeft % 60).ToString ("00");
			timeTaken.text = min+":"+sec;

			yield return null;
		}

		min = ((int)timeValue / 60).ToString("00");
		sec = (timeValue % 60).ToString("00");
		timeTaken.text = min + " : " + sec ;
		int coinValue = EarnedCoin();
		StartCoroutine (CoinAnim (coinValue));

	}

	IEnumerator CoinAnim(int coinValue){
		int counter = 0;
		// Integer division makes about five steps. A value of 50 shows 0, 10, 20, 30, 40, 50. A
		// negative value from a failed task skips the loop, and the last line shows its absolute
		// value.
		int speed = coinValue / 5;

		if (mLevelController.currentTask.status == Utility.COMPLETE) {
			coinAnimation.gameObject.SetActive (true);
			SoundController.instance.CoinAddSound ();
		
		}
		else{
			coinlooseAnimation.gameObject.SetActive (true);
			SoundController.instance.CoinRemoveSound ();
		
		}
		while(counter <= coinValue){
			coinEarned.text = counter.ToString();
			counter += speed;
			yield return null;
		}

		
		coinEarned.text = (Mathf.Abs(coinValue)).ToString();
		StartCoroutine (MoveCoinAnim (coinValue));


	}

	///*************** Check for game complete at level 25 ****////////

	void CongoPageEnable(){
		// The congratulation panel needs level 25, its last task (taskCounter + 1 equals the task
		// count), a completed status and an unset flag. Setting the flag keeps it from showing
		// again.
		if (PlayerPrefs.GetInt (Utility.GAMECOMPLETE, 0) == 0 
			&& mLevelController.currentLevelObjective.levelNumber == 25 
			&& (mLevelController.currentLevelObjective.allTask.Count == mLevelController.taskCounter+1)
			&& ( mLevelController.currentTask.status == Utility.COMPLETE)) {
			
			PlayerPrefs.SetInt (Utility.GAMECOMPLETE, 1);

			congratulationPanel.SetActive (true);
		}
	}

	public void OkButtonClicked(){
		congratulationPanel.SetActive (false);
	}

	void SetValueWithNoAnimation(){

		// Status text, sounds and the next button were already set in EnableDisableComponent. Only
		// the counters are filled here, with coins shown just for completed tasks.
		accuracyImage.fillAmount = mLevelController.currentTask.percentageDone;
		accuracyText.text = (100*accuracyImage.fillAmount).ToString("00") + " %";

		string min = ((int)mLevelController.currentTask.timeTaken / 60).ToString("00");
		string sec = (mLevelController.currentTask.timeTaken % 60).ToString("00");
		timeTaken.text = min + " : " + sec ;

		if (mLevelController.currentTask.status == Utility.COMPLETE) {
			int coinValue = EarnedCoin();
			coinEarned.text = coinValue.ToString();
		}
		foreach (Button button in downPanelButtons) {
			button.interactable = true;
		}
	}
}
