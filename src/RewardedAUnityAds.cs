/*
 * Connects each rewarded-video button to a reward. Every public RewardedVideo method builds
 * ShowOptions whose resultCallback is the matching private handler and passes them to
 * UnityAdsHelper. The handler grants its reward only on ShowResult.Finished, while Skipped and
 * Failed just log. Rewards act on the CheetahController found at Start and on the GameManager,
 * WeatherHandler, CheetahPowerUpManager and FamilyManager singletons. Revive uses
 * ReviveAgainHandle to clear the revive flags one second later, and NoVideoAvaialbelPanel shows a
 * short notice when no ad can play.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class RewardedAUnityAds : MonoBehaviour
{

	/// <summary>
	/// Assigned in Start, not Awake, so it can only be used once this object's Start has run.
	/// </summary>
	public static RewardedAUnityAds Instance;

	CheetahController Player;

	/// <summary>
	/// Amount granted by RewardedVideoCoinsDoubleCallBack; other code sets it before that ad is
	/// shown, otherwise its default of 0 is added.
	/// </summary>
	[HideInInspector]
	public int CompletedQuestCoins = 0;

	// Use this for initialization
	void Start () {
		Instance = this;

		Player = FindObjectOfType<CheetahController>();

	}



	public void RewardedVideoHealth()
	{
			var options = new ShowOptions {resultCallback = RewardedVideoHealthCallBack};

			UnityAdsHelper.Instance.ShowAdRewrdedVideo(options);

	}



	void RewardedVideoHealthCallBack(ShowResult result)
	{
		switch (result) {
		case ShowResult.Finished:
			
			StartCoroutine(Player.HealthRefill(10, Player.MaxHealth));
			Debug.Log("Ad Fininshed Rewrded Yaaaaahhhhhhhooooo");
			// Reward the user for watching the ad to completion.
			break;
		case ShowResult.Skipped:
			Debug.Log("Ad skipped. Son, I am dissapointed in you");
			// Do not reward the user for skipping the ad.
			break;
		case ShowResult.Failed:
			Debug.Log("I swear this has never happened to me before");
			break;
		}

	}



	public void RewardedVideoStamina()
	{
		var options = new ShowOptions {resultCallback = RewardedVideoStaminaCallBack};

		UnityAdsHelper.Instance.ShowAdRewrdedVideo(options);

	}




	void RewardedVideoStaminaCallBack(ShowResult result)
	{
		switch (result) {
		case ShowResult.Finished:

			StartCoroutine(Player.StaminaRefill(10, Player.MaxStamina,false));
			Debug.Log("Ad Fininshed Rewrded Yaaaaahhhhhhhooooo");
			// Reward the user for watching the ad to completion.
			break;
		case ShowResult.Skipped:
			Debug.Log("Ad skipped. Son, I am dissapointed in you");
			// Do not reward the user for skipping the ad.
			break;
		case ShowResult.Failed:
			Debug.Log("I swear this has never happened to me before");
			break;
		}

	}






	public void RewardedVideoCoins()
	{
		var options = new ShowOptions {resultCallback = RewardedVideoCoinsCallBack};

		UnityAdsHelper.Instance.ShowAdRewrdedVideo(options);

	}




	void RewardedVideoCoinsCallBack(ShowResult result)
	{
		switch (result) {
		case ShowResult.Finished:
			// Grants a fixed 500 coins, then PlayerStatesHandle and CoinsPop run on GameManager,
			// with the pop placed at the object tagged Player.
			GameManager.Instance.PlayerCoins(500);
			GameManager.Instance.PlayerStatesHandle();
			StartCoroutine( GameManager.Instance.CoinsPop(GameObject.FindGameObjectWithTag("Player")));
			Debug.Log("Ad Fininshed Rewrded Yaaaaahhhhhhhooooo");
			// Reward the user for watching the ad to completion.
			break;
		case ShowResult.Skipped:
			Debug.Log("Ad skipped. Son, I am dissapointed in you");
			// Do not reward the user for skipping the ad.
			break;
		case ShowResult.Failed:
			Debug.Log("I swear this has never happened to me before");
			break;
		}

	}

	public void RewardedVideoBeef()
	{
		var options = new ShowOptions {resultCallback = RewardedVideoBeefCallBack};

		UnityAdsHelper.Instance.ShowAdRewrdedVideo(options);

	}




	void RewardedVideoBeefCallBack(ShowResult result)
	{
		switch (result) {
		case ShowResult.Finished:
			GameManager.Instance.BeefAdd(1);
			GameManager.Instance.PlayerStatesHandle();
			StartCoroutine( GameManager.Instance.BeefPop());
			Debug.Log("Ad Fininshed Rewrded Yaaaaahhhhhhhooooo");
			// Reward the user for watching the ad to completion.
			break;
		case ShowResult.Skipped:
			Debug.Log("Ad skipped. Son, I am dissapointed in you");
			// Do not reward the user for skipping the ad.
			break;
		case ShowResult.Failed:
			Debug.Log("I swear this has never happened to me before");
			break;
		}

	}

	public void RewardedVideoRevive()
	{
		// Whatever time scale the revive panel was shown with is reset to 1, and the panel is
		// hidden before the ad starts.
		Time.timeScale = 1;
		GameManager.Instance.RevivePanel.SetActive(false);

		var options = new ShowOptions {resultCallback = RewardedVideoReviveCallBack};

		UnityAdsHelper.Instance.ShowAdRewrdedVideo(options);

	}




	void RewardedVideoReviveCallBack(ShowResult result)
	{
		switch (result) {
		case ShowResult.Finished:
			
			// The Revive flags are set, isDead is cleared and health and stamina are filled to
			// maximum before CheetahHealthUpdate, so the refreshed values are the ones shown;
			// ReviveAgainHandle turns both flags off a second later.
			Player.gameObject.GetComponent<Animator>().SetBool("Revive",true);
			GameManager.Instance.Revive = true;
			GameManager.Instance.Glow.Play();
			Player.isDead = false;
			Player.Health = Player.MaxHealth;
			Player.Stamina = Player.MaxStamina;
			Player.CheetahHealthUpdate();
			StartCoroutine(ReviveAgainHandle());
			Debug.Log("Ad Fininshed Rewrded Yaaaaahhhhhhhooooo");
			// Reward the user for watching the ad to completion.
			break;
		case ShowResult.Skipped:
			Debug.Log("Ad skipped. Son, I am dissapointed in you");
			// Do not reward the user for skipping the ad.
			break;
		case ShowResult.Failed:
			Debug.Log("I swear this has never happened to me before");
			break;
		}

	}


	/// <summary>
	/// Performs the same revive as a finished revive ad, but without an ad and without the Glow
	/// effect.
	/// </summary>
	public void RevivePlayer()
	{
            Player.gameObject.GetComponent<Animator>().SetBool("Revive", true);
            GameManager.Instance.Revive = true;
            Player.isDead = false;
            Player.Health = Player.MaxHealth;
            Player.Stamina = Player.MaxStamina;
            Player.CheetahHealthUpdate();
            StartCoroutine(ReviveAgainHandle());

	}





	/// <summary>
	/// Waits one second of scaled time, so a lower Time.timeScale stretches the delay.
	/// </summary>
	IEnumerator ReviveAgainHandle()
	{
		yield return new WaitForSeconds (1);
		Player.gameObject.GetComponent<Animator>().SetBool("Revive",false);
		GameManager.Instance.Revive = false;
	}

	public void RewardedVideoHome()
	{
		var options = new ShowOptions {resultCallback = RewardedVideoHomeCallBack};

		UnityAdsHelper.Instance.ShowAdRewrdedVideo(options);

	}




	void RewardedVideoHomeCallBack(ShowResult result)
	{
		switch (result) {
		case ShowResult.Finished:
                // A finished ad leads into GameManager.RestartAuto; a skipped or failed ad starts
                // nothing.
                StartCoroutine(GameManager.Instance.RestartAuto());
                Debug.Log("Ad Fininshed Rewrded Yaaaaahhhhhhhooooo");
			break;
		case ShowResult.Skipped:
			Debug.Log("Ad skipped. Son, I am dissapointed in you");
			// Do not reward the user for skipping the ad.
			break;
		case ShowResult.Failed:
			Debug.Log("I swear this has never happened to me before");
			break;
		}

	}


	public void RewardedVideoDayNighte()
	{
		var options = new ShowOptions {resultCallback = RewardedVideoDayNightCallBack};

		UnityAdsHelper.Instance.ShowAdRewrdedVideo(options);

	}




	void RewardedVideoDayNightCallBack(ShowResult result)
	{
		switch (result) {
		case ShowResult.Finished:
			// Toggles between styles 1 and 2, and any other stored style becomes 1; WeatherChange
			// is called after the new value is stored so that it applies it.
			if (WeatherHandler.Instance.WeatherStyle == 1) {
				WeatherHandler.Instance.WeatherStyle = 2;
				WeatherHandler.Instance.WeatherChange();
			} else {
				WeatherHandler.Instance.WeatherStyle = 1;
				WeatherHandler.Instance.WeatherChange();
			}
			Debug.Log("Ad Fininshed Rewrded Yaaaaahhhhhhhooooo");
			// Reward the user for watching the ad to completion.
			break;
		case ShowResult.Skipped:
			Debug.Log("Ad skipped. Son, I am dissapointed in you");
			// Do not reward the user for skipping the ad.
			break;
		case ShowResult.Failed:
			Debug.Log("I swear this has never happened to me before");
			break;
		}

	}

	public void RewardedVideoCoinsDouble()
	{
		var options = new ShowOptions {resultCallback = RewardedVideoCoinsDoubleCallBack};

		UnityAdsHelper.Instance.ShowAdRewrdedVideo(options);

	}




	void RewardedVideoCoinsDoubleCallBack(ShowResult result)
	{
		switch (result) {
		case ShowResult.Finished:
			GameManager.Instance.PlayerCoins(CompletedQuestCoins);
			GameManager.Instance.PlayerStatesHandle();
			StartCoroutine( GameManager.Instance.CoinsPop(GameObject.FindGameObjectWithTag("Player")));
			Debug.Log("Ad Fininshed Rewrded Yaaaaahhhhhhhooooo");
			// Reward the user for watching the ad to completion.
			break;
		case ShowResult.Skipped:
			Debug.Log("Ad skipped. Son, I am dissapointed in you");
			// Do not reward the user for skipping the ad.
			break;
		case ShowResult.Failed:
			Debug.Log("I swear this has never happened to me before");
			break;
		}

	}

	public void RewardedVideoOfferSkin()
	{
		var options = new ShowOptions {resultCallback = RewardedVideoOfferSkinCallBack};

		UnityAdsHelper.Instance.ShowAdRewrdedVideo(options);

	}




	void RewardedVideoOfferSkinCallBack(ShowResult result)
	{
		switch (result) {
		case ShowResult.Finished:
			// The discount is saved per skin under "20%Off" plus the current skin value, and
			// CheetahSkinFunc is then called again with that same skin.
			PlayerPrefs.SetInt("20%Off"+CheetahPowerUpManager.Instance.CurrentSkin,1);
			CheetahPowerUpManager.Instance.CheetahSkinFunc(CheetahPowerUpManager.Instance.CurrentSkin);
			GameManager.Instance.GoogleAnalytic("20 % Off Skin");
			Debug.Log("Ad Fininshed Rewrded Yaaaaahhhhhhhooooo");
			// Reward the user for watching the ad to completion.
			break;
		case ShowResult.Skipped:
			Debug.Log("Ad skipped. Son, I am dissapointed in you");
			// Do not reward the user for skipping the ad.
			break;
		case ShowResult.Failed:
			Debug.Log("I swear this has never happened to me before");
			break;
		}

	}


	public void RewardedVideoOfferFamily(int Family)
	{
		// The ad callback only receives a ShowResult, so the chosen family index is kept in
		// PlayerPrefs under "TempFamily" for RewardedVideoOfferFamilyCallBack to read back.
		PlayerPrefs.SetInt("TempFamily", Family);

		var options = new ShowOptions {resultCallback = RewardedVideoOfferFamilyCallBack};

		UnityAdsHelper.Instance.ShowAdRewrdedVideo(options);

	}




	void RewardedVideoOfferFamilyCallBack(ShowResult result)
	{
		switch (result) {
		case ShowResult.Finished:
			// The discount key uses the name of the Family entry at the saved index, not the index
			// itself, and FamilyInfo is called after it is written.
			PlayerPrefs.SetInt("20%Off"+FamilyManager.Instance.Family[PlayerPrefs.GetInt("TempFamily")].name,1);

			FamilyManager.Instance.FamilyInfo();
			GameManager.Instance.GoogleAnalytic("20 % Off Family Member");
			Debug.Log("Ad Fininshed Rewrded Yaaaaahhhhhhhooooo");
			// Reward the user for watching the ad to completion.
			break;
		case ShowResult.Skipped:
			Debug.Log("Ad skipped. Son, I am dissapointed in you");
			// Do not reward the user for skipping the ad.
			break;
		case ShowResult.Failed:
			Debug.Log("I swear this has never happened to me before");
			break;
		}

	}


    public void NoVideoAvaialbelPanel()
    {
        // StartCoroutine runs NoVideoOk up to its first yield straight away, and that step sets
        // the time scale back to 1, so the game runs at normal speed before this method returns;
        // the panel is hidden one second later.
        Time.timeScale = 0.001f;
        GameManager.Instance.NoVideoPanel.SetActive(true);
        StartCoroutine(NoVideoOk());
    }

    public IEnumerator NoVideoOk()
    {
        Time.timeScale = 1;
        yield return new WaitForSeconds(1);
        GameManager.Instance.NoVideoPanel.SetActive(false);

    }


}
