/*
 * Keeps one TG_GameData object as the snapshot of progress, copying it to and from the live
 * singletons: the costume, hostage, challenge, language, statistic, game and mobile managers.
 * SaveAll gathers every part into gameData, stamps the time and then starts a coroutine that posts
 * a short summary to the server. LoadAll writes gameData back into those managers and shortens the
 * gift and skip timers by the real time passed since the last save. LoadOnline fetches the server
 * copy and merges it into the live managers, unlocking ids and keeping the larger numbers.
 * gameData is created in Awake, so every save or load needs Awake to have run first; Update counts
 * both timers down each frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TG_DataFunction : MonoBehaviour
{
	public static TG_DataFunction instance;

	public string id;

	/// <summary>
	/// Created fresh in Awake; its fields are the only bridge between the managers and the stored
	/// data.
	/// </summary>
	public TG_GameData gameData;

	/// <summary>
	/// Copied from gameData.loadLanguage in LoadAll; it decides whether the saved language or the
	/// default one is applied.
	/// </summary>
	[SerializeField] private bool loadLanguage = false;

	void Awake()
	{
		//delete this script if the other script exists
		if (instance != null) 
		{ 
			// An older instance's component is destroyed and this one takes over the static
			// reference.
			Destroy (instance); 
		}
		//get the reference of this script
		instance = this; 

		gameData = new TG_GameData();
	}

	public void SaveUnlockedCostumeIds()
	{
		// Cleared first so the list holds only costumes unlocked right now; without it, each save
		// would append the same ids again.
		gameData.unlockedCustomIds.Clear();

		// The count is captured once in i, and j walks the list.
		for (int i = TG_CostumeManager.instance.allCostumes.Count, j = 0; j < i; j++)
		{
			if (!TG_CostumeManager.instance.allCostumes[j].isLocked)
				gameData.unlockedCustomIds.Add(TG_CostumeManager.instance.allCostumes[j].id);
		}
	}

	public void LoadUnlockedCostumeIds()
	{
		// Rebuilt from saved ids; ids with no matching costume are skipped, and loading only
		// unlocks, so no costume is ever locked again here.
		TG_CostumeManager.instance.unlockedCostumes.Clear();

		for (int i = gameData.unlockedCustomIds.Count, k = 0; k < i; k++)
		{
			TG_Costume costume = TG_CostumeManager.instance.FindCostumeWithID(gameData.unlockedCustomIds[k]);

			if (costume != null)
			{
				costume.isLocked = false;
				TG_CostumeManager.instance.unlockedCostumes.Add(costume);
			}
		}
	}

	void SaveSelectedCostumeId ()
	{
		gameData.selectedCustomId = TG_CostumeManager.instance.selectedCostume.id;
	}

	void LoadSelectedCostumeId ()
	{
		// Falls back to the first costume when the saved id matches nothing, so allCostumes must
		// hold at least one entry.
		TG_CostumeManager.instance.selectedCostume = TG_CostumeManager.instance.FindCostumeWithID (gameData.selectedCustomId);

		if (TG_CostumeManager.instance.selectedCostume == null) 
		{
			TG_CostumeManager.instance.selectedCostume = TG_CostumeManager.instance.allCostumes [0];
		}
	}

	public void SaveUnlockedHostagesIds()
	{
		// Cleared for the same reason as the costume list, so repeated saves give no duplicates.
		gameData.unlockedHostageIds.Clear();

		for (int i = TG_HostageManager.instance.allHostages.Count, j = 0; j < i; j++)
		{
			if (!TG_HostageManager.instance.allHostages[j].isLocked)
				gameData.unlockedHostageIds.Add(TG_HostageManager.instance.allHostages[j].id);
		}
	}

	public void LoadUnlockedHostageIds()
	{
		TG_HostageManager.instance.unlockedHostages.Clear();

		for (int i = gameData.unlockedHostageIds.Count, k = 0; k < i; k++)
		{
			TG_Hostage hostage = TG_HostageManager.instance.FindHostageWithID(gameData.unlockedHostageIds[k]);

			if (hostage != null)
			{
				hostage.isLocked = false;
				TG_HostageManager.instance.unlockedHostages.Add(hostage);
			}
		}
	}

	/// <summary>
	/// Stores id, completed flag and counter for every challenge, then the ids of the active
	/// challenges in slot order.
	/// </summary>
	public void SaveChallenges()
	{
		gameData.challenges.Clear(); 

		int count = TG_ChallengeManager.instance.allChallenges.Count;
		for ( int i = 0; i < count; i++ )
		{
			TG_Challenge challenge = TG_ChallengeManager.instance.allChallenges[i];

			TG_GameData.ChallengeData challengeData = new TG_GameData.ChallengeData ();

			challengeData.id = challenge.id;
			challengeData.completed = challenge.completed;
			challengeData.counter = challenge.currentCounter;

			gameData.challenges.Add (challengeData);
		}

		gameData.currentChallengesID.Clear();

		count = TG_ChallengeManager.instance.currentChallenges.Length;
		for (int k = 0; k < count; k++)
		{
			TG_Challenge currChallenge = TG_ChallengeManager.instance.currentChallenges[k];

			gameData.currentChallengesID.Add (currChallenge.id);
		}
	}

	public void LoadChallenges()
	{
		if (gameData.challenges != null)
		{
			for (int i = gameData.challenges.Count, k = 0; k < i; k++){
				TG_Challenge challenge = TG_ChallengeManager.instance.FindChallengeByID (gameData.challenges [k].id);

				if ( challenge != null )
				{
					challenge.completed = gameData.challenges [k].completed;
					challenge.currentCounter = gameData.challenges [k].counter;

					// Called for each restored challenge only after its completed flag and counter
					// are set.
					TG_ChallengeManager.instance.ReassignCounter (challenge);
				}
			}
		}

		if (gameData.currentChallengesID != null) {
			for (int i = gameData.currentChallengesID.Count, k = 0; k < i; k++) {
				TG_Challenge currChallenge = TG_ChallengeManager.instance.FindChallengeByID (gameData.currentChallengesID [k]);
			
				if ( currChallenge != null ) {
					// The k-th saved id goes back into slot k, so currentChallenges needs at least
					// as many slots as there are saved ids.
					TG_ChallengeManager.instance.currentChallenges[k] = currChallenge;
				} else {
					// When a saved id no longer matches a challenge, the slot index is handed to
					// GetChallenge instead.
					TG_ChallengeManager.instance.GetChallenge (k);
				}
			}
		}
	}

	void SaveLanguage()
	{
		gameData.languageID = TG_LanguageManager.instance.languageID;
		// Setting this flag makes the next LoadAll restore the saved language rather than the
		// default.
		gameData.loadLanguage = true;
	}

	void LoadLanguage()
	{
		if (TG_LanguageManager.instance == null) {
			return;
		}

		// An empty or null saved id leaves the manager's current language untouched.
		if ( !string.IsNullOrEmpty(gameData.languageID) )
		{
			TG_LanguageManager.instance.languageID = gameData.languageID;
			TG_LanguageManager.instance.SetLanguage();
		}
	}

	void SaveTutorial()
	{
		// Stored as an int, 1 for on and 0 for off; LoadTutorial treats only 1 as on.
		gameData.isTutorialOn = (TG_GameManager.instance.tutorialOn)? 1: 0;
	}

	void LoadTutorial()
	{
		TG_GameManager.instance.tutorialOn = gameData.isTutorialOn == 1;
	}

	void SaveStatistics()
	{
		gameData.jumpTimes = TG_Statistic.instance.jumpTimes;
		gameData.distanceLast = TG_Statistic.instance.distanceLast;
		gameData.distanceTotal = TG_Statistic.instance.distanceTotal;
		gameData.distanceBest = TG_Statistic.instance.distanceBest;
		gameData.destinationCurrent = TG_Statistic.instance.destinationCurrent;
		gameData.destinationCounter = TG_Statistic.instance.destinationCounter;
		gameData.coinTotal = TG_Statistic.instance.coinTotal;
		gameData.coinWallet = TG_Statistic.instance.coinWallet;
		gameData.enemyKilledTotal = TG_Statistic.instance.enemyKilledTotal;
		gameData.getPowerUpTotal = TG_Statistic.instance.getPowerUpTotal;
		gameData.randomHero = TG_Statistic.instance.randomHero;
	}

	void LoadStatistics()
	{
		TG_Statistic.instance.jumpTimes = gameData.jumpTimes;
		TG_Statistic.instance.distanceLast = gameData.distanceLast;
		TG_Statistic.instance.distanceTotal = gameData.distanceTotal;
		TG_Statistic.instance.distanceBest = gameData.distanceBest;
		TG_Statistic.instance.destinationCurrent = gameData.destinationCurrent;
		TG_Statistic.instance.destinationCounter = gameData.destinationCounter;
		TG_Statistic.instance.coinTotal = gameData.coinTotal ;
		TG_Statistic.instance.coinWallet = gameData.coinWallet;
		TG_Statistic.instance.enemyKilledTotal = gameData.enemyKilledTotal;
		TG_Statistic.instance.getPowerUpTotal = gameData.getPowerUpTotal; 
		TG_Statistic.instance.randomHero = gameData.randomHero;
	}

	public void SaveRewardEndRun()
	{
		gameData.rewardBoost250m = TG_GameManager.instance.rewardBoost250m;
		gameData.rewardBoost500m = TG_GameManager.instance.rewardBoost500m;
		gameData.rewardCoinsDouble = TG_GameManager.instance.rewardCoinsDouble;
		gameData.rewardCoinsTriple = TG_GameManager.instance.rewardCoinsTriple;
		gameData.rewardExtraLife = TG_GameManager.instance.rewardExtraLife;
		gameData.rewardRandomPowerUp = TG_GameManager.instance.rewardRandomPowerUp;
		gameData.rewardShield = TG_GameManager.instance.rewardShield;

		gameData.rewardStart2Hero = TG_GameManager.instance.rewardStart2Hero;
		gameData.rewardStart3Hero = TG_GameManager.instance.rewardStart3Hero;
	}

	public void LoadRewardEndRun()
	{
		TG_GameManager.instance.rewardBoost250m = gameData.rewardBoost250m;
		TG_GameManager.instance.rewardBoost500m = gameData.rewardBoost500m;
		TG_GameManager.instance.rewardCoinsDouble = gameData.rewardCoinsDouble;
		TG_GameManager.instance.rewardCoinsTriple = gameData.rewardCoinsTriple;
		TG_GameManager.instance.rewardExtraLife = gameData.rewardExtraLife;
		TG_GameManager.instance.rewardRandomPowerUp = gameData.rewardRandomPowerUp;
		TG_GameManager.instance.rewardShield = gameData.rewardShield;
		TG_GameManager.instance.rewardStart2Hero = gameData.rewardStart2Hero;
		TG_GameManager.instance.rewardStart3Hero = gameData.rewardStart3Hero;
	}

	/// <summary>
	/// The online post in the last step reads the live managers, not gameData, and runs after the
	/// method returns.
	/// </summary>
	public void SaveAll()
	{
		SaveUnlockedCostumeIds ();
		SaveUnlockedHostagesIds ();
		SaveChallenges ();
		SaveStatistics ();
		SaveLanguage ();

		SaveSelectedCostumeId ();

		SaveTutorial ();

		// This stamp is what CalculateGiftTime measures elapsed time from on the next load.
		gameData.lastDate = System.DateTime.Now;

		gameData.rateDone = TG_MobileManager.instance.rateDone;
		gameData.rateCounter = TG_MobileManager.instance.rateCounter;

		gameData.deviceID = TG_MobileManager.instance.deviceID;

		// The Facebook controller is optional; without it, the stored hasLoginFB keeps its
		// previous value.
		if (TG_FacebookController.instance != null)
		{
			gameData.hasLoginFB = TG_FacebookController.instance.hasLoginFB;
		}

		SaveRewardEndRun ();

		StartCoroutine(SaveOnlineDatabase());
	}

	/// <summary>
	/// Tutorial is restored first and gift time last, after the rest of the state is back.
	/// </summary>
	public void LoadAll()
	{
		LoadTutorial ();

		LoadUnlockedCostumeIds ();
		LoadUnlockedHostageIds ();
		LoadChallenges ();
		LoadStatistics ();
		loadLanguage = gameData.loadLanguage ;
		if (  loadLanguage  ) {
			LoadLanguage ();
		} else {
			TG_LanguageManager.instance.SetDefaultLanguage ();
		}

		LoadSelectedCostumeId ();


		LoadRewardEndRun ();

		// Example: giftTime 300 with lastDate 120 seconds ago leaves 180; with lastDate 400
		// seconds ago it clamps to 0.
		CalculateGiftTime ();



		TG_MobileManager.instance.rateDone = gameData.rateDone;
		TG_MobileManager.instance.rateCounter = gameData.rateCounter;
		// The saved id is stored as oldDeviceID, leaving the manager's own deviceID as it is.
		TG_MobileManager.instance.oldDeviceID = gameData.deviceID;

		if (TG_FacebookController.instance != null)
		{
			TG_FacebookController.instance.hasLoginFB = gameData.hasLoginFB;
		}

	}

	IEnumerator SaveOnlineDatabase()
	{
		// Nothing is sent while offline, and a failed request is only logged.
		if (TG_MobileManager.instance.connected) {
			string url = TG_MobileManager.instance.basePhpUrl + "/SaveData.php";

			WWWForm form = new WWWForm();
			form.AddField("gamecenterID", TG_MobileManager.instance.playerID );
			form.AddField("os", TG_MobileManager.instance.os );
			form.AddField("heroesID", TG_CostumeManager.instance.FindUnlockedCostumeToString() );
			form.AddField("hostageID", TG_HostageManager.instance.FindUnlockedHostageToString() );
			// Numbers go out as strings; distanceLast is floored first, so 123.7 is sent as "123".
			form.AddField("bestDistance", "" + TG_Statistic.instance.distanceBest );
			form.AddField("coin", "" + TG_Statistic.instance.coinWallet );
			form.AddField("distanceLast", "" + Mathf.Floor(TG_Statistic.instance.distanceLast) );

			WWW download = new WWW(url, form);
			yield return download;

			if (download.error != null) {
				Debug.Log ("request error: " + download.error);
			} else {
				Debug.Log ("request success");
				Debug.Log ("returned data" + download.text);
			}
		}
	}

	public void LoadOnline()
	{
		StartCoroutine(LoadOnlineDatabase());
	}

	IEnumerator LoadOnlineDatabase()
	{
		if (TG_MobileManager.instance.connected) {
			string url = TG_MobileManager.instance.basePhpUrl + "/GetSaveData.php";

			WWWForm form = new WWWForm();
			form.AddField("gamecenterID", TG_MobileManager.instance.playerID );


			WWW download = new WWW(url, form);
			yield return download;

			if (download.error != null) {
				Debug.Log ("request error: " + download.error);
			} else {
				Debug.Log ("request success");
				Debug.Log ("returned data" + download.text);

				// A reply of exactly "none" means the server holds no save, so no merge happens.
				if (download.text != "none") {
					CompareSaveDatas(download.text);
				}
			}
		}


	}

	/// <summary>
	/// Merges a server save into live state: ids in the comma lists are unlocked and never locked,
	/// and each number keeps the larger of local and server values.
	/// </summary>
	void CompareSaveDatas(string saveString)
	{
		SimpleJSON.JSONNode dataJson;
		dataJson = SimpleJSON.JSON.Parse(saveString);

		//costume ids
		string heroText = dataJson["heroesID"];
		// Each comma-separated id is looked up; entries with no matching costume are passed over
		// by the null check.
		string[] heroIdsArr = heroText.Split(',');

		int i = 0;
		int count = heroIdsArr.Length;
		for (i = 0; i < count; i++)
		{
			TG_Costume costume = TG_CostumeManager.instance.FindCostumeWithID(heroIdsArr[i]);

			if (costume != null){
				if (costume.isLocked)
					costume.isLocked = false;
			}
		}

		//hostage ids
		string hostageText = dataJson["hostageID"];
		string[] hostagesIdsArr = hostageText.Split(',');

		count = hostagesIdsArr.Length;
		for (i = 0; i < count; i++)
		{
			TG_Hostage hostage = TG_HostageManager.instance.FindHostageWithID(hostagesIdsArr[i]);

			if (hostage != null){
				if (hostage.isLocked)
					hostage.isLocked = false;
			}
		}

		//calculate hostages counter & current destination
		TG_Statistic.instance.destinationCounter = TG_HostageManager.instance.allHostages.FindAll (hostage => !hostage.isLocked).Count;
		// The unlocked hostage count is recomputed after the merge so CalculateCurrentDestination
		// sees the merged total.
		TG_Statistic.instance.CalculateCurrentDestination();


		//Best Distance
		float bestdist = dataJson["bestDistance"].AsFloat;
		if (bestdist > TG_Statistic.instance.distanceBest)
			TG_Statistic.instance.distanceBest = bestdist;

		//Coin
		int coin = dataJson["coin"].AsInt;
		// Example: local wallet 50 and server 80 gives 80; server 30 leaves 50.
		if (coin > TG_Statistic.instance.coinWallet)
			TG_Statistic.instance.coinWallet = coin;

		//Distance Last
		float distLast = dataJson["distanceLast"].AsFloat;
		if (distLast > TG_Statistic.instance.distanceLast)
			TG_Statistic.instance.distanceLast = distLast;
	}

	/// <summary>
	/// Subtracts the wall-clock seconds since lastDate from both timers, clamping each at zero.
	/// </summary>
	public void CalculateGiftTime()
	{
		System.DateTime prevTime = gameData.lastDate;
		System.DateTime now = System.DateTime.Now;

		float elapsedSeconds = (float) (now - prevTime).TotalSeconds;

		gameData.giftTime -= elapsedSeconds;

		if (gameData.giftTime < 0)
			gameData.giftTime = 0f;

		gameData.skipTime -= elapsedSeconds;

		if (gameData.skipTime < 0)
			gameData.skipTime = 0f;
	}

	/// <summary>
	/// Loading runs in Start, after every Awake, so gameData and the other singletons already
	/// exist.
	/// </summary>
	void Start()
	{
		//load data
		TG_SaveLoad.Load();

		TG_MobileManager.instance.RegisterDevice ();
	}

	void Update()
	{
		// Time.deltaTime is scaled by Time.timeScale, so both timers stop while the game is paused
		// at time scale 0.
		if (gameData.giftTime > 0f) {
			gameData.giftTime -= Time.deltaTime;

			if (gameData.giftTime < 0)
				gameData.giftTime = 0f;
		}

		if (gameData.skipTime > 0f) {
			gameData.skipTime -= Time.deltaTime;

			if (gameData.skipTime < 0)
				gameData.skipTime = 0f;
		}
	}

	void OnApplicationFocus(bool focusStatus)
	{
		if (!focusStatus)
		{
		}
	}

	void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus)
		{
		}
	}
}
