/*
 * Tests the game's managers end to end. Each test starts from the fresh state that the constructor
 * sets up, then builds the menu, and for in-game tests also the in-game scene, against one shared
 * save server. It drives frames, buttons and messages, then asserts on the managers' static
 * instances, the data folder and the server's saves. Save and load tests save first, restart the
 * app and build again to see what comes back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// the engine stand-in's state is shared: one test at a time, each from a fresh scene and its own data folder
[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class TG_Tests
{
	/// <summary>
	/// Shared by every test. Sign-in gives the same playerID each time, so a test that loads online
	/// saves first, or it would read an earlier test's save.
	/// </summary>
	static readonly SaveServer server = new SaveServer ();

	/// <summary>
	/// xUnit makes a new instance for each test, so this runs before every test and resets time,
	/// orientation and a 1920x1080 screen.
	/// </summary>
	public TG_Tests ()
	{
		Restart ();
		Time.timeScale = 1f;
		Time.deltaTime = 0.02f;
		Input.deviceOrientation = DeviceOrientation.Unknown;
		Screen.SetResolution (1920, 1080, true);
	}

	// the app starts anew, on a device with no save file
	static void Restart ()
	{
		// The true argument makes this reach inactive objects too. The new empty temp folder means
		// no earlier save file is found.
		foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject> (true))
			UnityEngine.Object.Destroy (go);
		Application.persistentDataPath = Directory.CreateTempSubdirectory ().FullName;
	}

	/// <summary>
	/// Builds the menu first, because the in-game scene name is read from TG_GameManager.instance,
	/// which must exist by then.
	/// </summary>
	static void InGame ()
	{
		Host.BuildMenu (server.url);
		SceneManager.LoadScene (TG_GameManager.instance.inGameScene);
		Host.BuildInGame ();
	}

	/// <summary>
	/// Both signs must hold: the settings screen is shown and time is stopped. Either one alone
	/// counts as not paused.
	/// </summary>
	static bool Paused ()
	{
		return TG_StaticVars.instance.settingScreen.gameObject.activeSelf && Time.timeScale == 0f;
	}

	[Fact]
	public void SaveWritesTheProgressUnderTheDataFolder ()
	{
		Host.BuildMenu (server.url);
		TG_Statistic.instance.coinWallet = 40;
		TG_SaveLoad.Save ();

		// Single checks that the fresh folder holds exactly one file after Save. Its text must
		// carry coinWallet as compact JSON.
		Assert.Contains ("\"coinWallet\":40", File.ReadAllText (Assert.Single (Directory.GetFiles (Application.persistentDataPath))));
	}

	[Fact]
	public void StartLoadsWhatWasSavedAndSignsIn ()
	{
		// Kept because Restart makes a new folder. Setting it back lets the next BuildMenu find
		// the save, as on a relaunch.
		string folder = Application.persistentDataPath;
		Host.BuildMenu (server.url);
		TG_CostumeManager.instance.allCostumes [2].isLocked = false;
		TG_CostumeManager.instance.selectedCostume = TG_CostumeManager.instance.allCostumes [2];
		TG_HostageManager.instance.allHostages [1].isLocked = false;
		TG_LanguageManager.instance.languageID = "Indonesian";
		TG_Statistic.instance.jumpTimes = 7;
		TG_ChallengeManager.instance.allChallenges [0].currentCounter = 4;
		TG_SaveLoad.Save ();

		Restart ();
		Application.persistentDataPath = folder;
		Host.BuildMenu (server.url);

		// Costume 0 is expected to be unlocked as well as 2, though only 2 was unlocked before
		// saving.
		Assert.Equal ("0,2", TG_CostumeManager.instance.FindUnlockedCostumeToString ());
		Assert.Equal ("2", TG_CostumeManager.instance.selectedCostume.id);
		// unlockedHostages is filled by loading and holds just hostage 1.
		Assert.Equal ("1", Assert.Single (TG_HostageManager.instance.unlockedHostages).id);
		Assert.Equal ("Indonesian", TG_LanguageManager.instance.languageID);
		Assert.Equal (7, TG_Statistic.instance.jumpTimes);
		Assert.Equal (4, TG_ChallengeManager.instance.allChallenges [0].currentCounter);
		// Building the menu also signs in: connected is set and playerID comes out as the user
		// name.
		Assert.True (TG_MobileManager.instance.connected);
		Assert.Equal (Environment.UserName, TG_MobileManager.instance.playerID);
	}

	[Fact]
	public void SavePostsTheProgressOnlyWhenSignedIn ()
	{
		Host.BuildMenu (server.url);
		TG_Statistic.instance.coinWallet = 12;
		TG_SaveLoad.Save ();
		// The wallet is posted under the field name coin and keyed by playerID.
		Assert.Equal ("12", server.saves [TG_MobileManager.instance.playerID] ["coin"]);

		// Once connected is false, Save posts nothing, so the server still holds 12.
		TG_MobileManager.instance.connected = false;
		TG_Statistic.instance.coinWallet = 13;
		TG_SaveLoad.Save ();
		Assert.Equal ("12", server.saves [TG_MobileManager.instance.playerID] ["coin"]);
	}

	[Fact]
	public void LoadOnlineMergesTheSavedProgress ()
	{
		Host.BuildMenu (server.url);
		TG_CostumeManager.instance.allCostumes [1].isLocked = false;
		TG_HostageManager.instance.allHostages [0].isLocked = false;
		TG_HostageManager.instance.allHostages [1].isLocked = false;
		TG_Statistic.instance.coinWallet = 30;
		TG_Statistic.instance.distanceBest = 500f;
		TG_SaveLoad.Save ();

		// The local data is fresh now, but the server still holds the save under the same
		// playerID.
		Restart ();
		Host.BuildMenu (server.url);
		TG_HostageManager.instance.allHostages [2].isLocked = false;
		TG_DataFunction.instance.LoadOnline ();

		Assert.False (TG_CostumeManager.instance.allCostumes [1].isLocked);
		Assert.False (TG_HostageManager.instance.allHostages [1].isLocked);
		// The counter of 3 matches the three hostages unlocked between the server and the local
		// data. destinationCurrent is capped at allHostages.Count - 1, so min(3, 3 - 1) = 2.
		Assert.Equal (3f, TG_Statistic.instance.destinationCounter);
		Assert.Equal (2f, TG_Statistic.instance.destinationCurrent);
		Assert.Equal (30, TG_Statistic.instance.coinWallet);
		Assert.Equal (500f, TG_Statistic.instance.distanceBest);
	}

	[Fact]
	public void LoadOnlineTakesOnlyHigherFiguresAndNothingFromNone ()
	{
		Host.BuildMenu (server.url);
		TG_Statistic.instance.coinWallet = 30;
		TG_SaveLoad.Save ();
		// The local wallet is raised above the saved 30. A merge that keeps the higher figure
		// therefore leaves 80.
		TG_Statistic.instance.coinWallet = 80;
		TG_DataFunction.instance.LoadOnline ();
		Assert.Equal (80, TG_Statistic.instance.coinWallet);
		Assert.Equal (0f, TG_Statistic.instance.destinationCounter);

		// The server answers "none" for an ID it never stored. The wallet of 1 must stay, although
		// any saved figure would be higher.
		TG_MobileManager.instance.playerID = "never-saved";
		TG_Statistic.instance.coinWallet = 1;
		TG_DataFunction.instance.LoadOnline ();
		Assert.Equal (1, TG_Statistic.instance.coinWallet);
	}

	[Fact]
	public void GiftAndSkipTimeCountDownFromTheLastSave ()
	{
		Host.BuildMenu (server.url);
		TG_GameData data = TG_DataFunction.instance.gameData;
		data.giftTime = 100f;
		data.skipTime = 50f;
		// Ten seconds are taken off both timers on focus, and the one-second frame takes one more:
		// 100 - 10 - 1 = 89 and 50 - 10 - 1 = 39. The range allows for time that passes while the
		// test runs.
		data.lastDate = DateTime.Now.AddSeconds (-10);
		TG_DataFunction.instance.gameObject.SendMessage ("OnApplicationFocus", true);
		Time.deltaTime = 1f;
		Host.Frame ();

		Assert.InRange (data.giftTime, 88f, 89f);
		Assert.InRange (data.skipTime, 38f, 39f);

		// half a year is never 180 days
		data.lastDate = DateTime.Now.AddMonths (-6);
		// giftTime is set 60 s above the true elapsed span, so only a countdown that uses that
		// span leaves about 60. A fixed-length month would miss by days.
		data.giftTime = (float) (DateTime.Now - data.lastDate).TotalSeconds + 60f;
		TG_DataFunction.instance.CalculateGiftTime ();
		Assert.InRange (data.giftTime, 55f, 61f);
	}

	[Fact]
	public void GiftAndSkipTimeNeverGoBelowZero ()
	{
		Host.BuildMenu (server.url);
		TG_GameData data = TG_DataFunction.instance.gameData;
		data.giftTime = 100f;
		data.lastDate = DateTime.Now.AddHours (-1);
		// An hour gone against 100 s left stops at 0 instead of going negative.
		TG_DataFunction.instance.CalculateGiftTime ();
		Assert.Equal (0f, data.giftTime);

		data.giftTime = 0.5f;
		data.skipTime = 0.5f;
		Time.deltaTime = 1f;
		// Half a second left and a one-second frame also stop both timers at 0.
		Host.Frame ();
		Assert.Equal (0f, data.giftTime);
		Assert.Equal (0f, data.skipTime);
	}

	[Fact]
	public void GameManagerScalesFollowsTheDeviceWorksTheButtonsAndPausesOnHome ()
	{
		Screen.SetResolution (1200, 720, true);
		InGame ();
		Assert.Equal (2.25f, TG_GameManager.instance.scale);

		Input.deviceOrientation = DeviceOrientation.LandscapeRight;
		Host.Frame ();
		// The device's LandscapeRight reaches the screen on the next frame.
		Assert.Equal (ScreenOrientation.LandscapeRight, Screen.orientation);

		TG_GameManager.instance.Jump ();
		TG_GameManager.instance.Attack ();
		Assert.Equal (1, TG_Statistic.instance.jumpTimes);
		Assert.True (TG_PlayerManager.instance.mainCharControl.isAttacking);

		// Home is pressed within a frame, and that alone pauses.
		Host.Frame (KeyCode.Home);
		Assert.True (Paused ());
	}

	[Fact]
	public void AJumpInTheAirIsNotCountedAndTheCharacterLands ()
	{
		InGame ();
		TG_CharControl character = TG_PlayerManager.instance.mainCharControl;
		character.JumpUI ();
		// This second jump comes while the character is already in the air, so only the first one
		// is counted.
		character.JumpUI ();
		Assert.Equal (1, TG_Statistic.instance.jumpTimes);

		// A one-second frame is long enough for the character to land.
		Time.deltaTime = 1f;
		Host.Frame ();
		Assert.True (character.isGrounded);
	}

	[Fact]
	public void AnUprightDeviceKeepsTheLastLandscape ()
	{
		InGame ();
		Input.deviceOrientation = DeviceOrientation.LandscapeRight;
		Host.Frame ();
		Input.deviceOrientation = DeviceOrientation.Portrait;
		// Portrait is not taken up, so the screen stays on the last landscape.
		Host.Frame ();

		Assert.Equal (ScreenOrientation.LandscapeRight, Screen.orientation);
	}

	[Fact]
	public void PauseIsHeldBackOverTheResultScreenAndDuringSignIn ()
	{
		InGame ();
		TG_StaticVars.instance.resultScreen.gameObject.SetActive (true);
		// While the result screen is up, Home does not pause.
		Host.Frame (KeyCode.Home);
		Assert.False (Paused ());

		TG_StaticVars.instance.resultScreen.gameObject.SetActive (false);
		TG_MobileManager.instance.isConnecting = true;
		// While sign-in is running, the application pause message is held back. Once isConnecting
		// is false, the same message pauses.
		TG_GameManager.instance.gameObject.SendMessage ("OnApplicationPause", true);
		Assert.False (Paused ());

		TG_MobileManager.instance.isConnecting = false;
		TG_GameManager.instance.gameObject.SendMessage ("OnApplicationPause", true);
		Assert.True (Paused ());
	}

	[Fact]
	public void AnalyticsSendHitsOnceTrackingHasStarted ()
	{
		Host.BuildMenu (server.url);
		TG_GoogleAnalyticManager.instance.TrackEvent ("run", "jump", "hero", 1);
		TG_GoogleAnalyticManager.instance.TrackTransaction ("t1", "store", "USD", 0.99f);
		TG_GoogleAnalyticManager.instance.TrackScreen ("Menu");
		// BuildMenu must have started tracking for Client to hold the three hits: event,
		// transaction and screen.
		Assert.Equal (3, GoogleAnalytics.Client.hits.Count);

		GoogleAnalytics.Client = null;
		// With Client null, the manager sends nothing and does not start tracking again, so Client
		// stays null.
		TG_GoogleAnalyticManager.instance.TrackScreen ("Menu");
		Assert.Null (GoogleAnalytics.Client);
	}

	[Fact]
	public void InitializerReadiesTheCharacterTheScreensAndTheRun ()
	{
		Host.BuildMenu (server.url);
		// A counter of 5 is past the last hostage, so destinationCurrent is capped at
		// allHostages.Count - 1, which is 2 here.
		TG_Statistic.instance.destinationCounter = 5f;
		SceneManager.LoadScene (TG_GameManager.instance.inGameScene);
		Host.BuildInGame ();

		TG_StaticVars vars = TG_StaticVars.instance;
		Assert.True (TG_PlayerManager.instance.mainCharControl.gameObject.activeInHierarchy);
		// Every screen and panel that TG_StaticVars.Init hides must be inactive once the in-game
		// scene is built.
		Assert.All (new[] { vars.settingScreen.gameObject, vars.resultScreen.gameObject, vars.challengesScreen.gameObject, vars.luckySpinScreen.gameObject,
			vars.leaderboardScreen.gameObject, vars.updateScreen.gameObject, vars.facebookPanel, vars.playGamesUI.playgamesPanel }, go => Assert.False (go.activeSelf));
		Assert.Equal (2f, TG_Statistic.instance.destinationCurrent);
	}

	[Fact]
	public void ResolutionIsHalvedAndDoubledBackFromAFraction ()
	{
		Screen.SetResolution (1366, 768, true);
		Host.BuildMenu (server.url);

		// Both sides are halved: 1366 / 2 = 683 and 768 / 2 = 384.
		Assert.Equal (683, Screen.currentResolution.width);
		Assert.Equal (384, Screen.currentResolution.height);
	}

	[Fact]
	public void PoolKeepsHandsBackAndResets ()
	{
		Host.BuildMenu (server.url);
		TG_ObjectPooler pool = TG_ObjectPooler.instance;
		GameObject coin = new GameObject ("Coin");
		// Saving accepts the object and deactivates it. Getting it by name hands the same object
		// back active and takes it out of the pool, so a second request gives null.
		Assert.True (pool.SaveGameObject (coin));
		Assert.False (coin.activeSelf);
		Assert.Same (coin, pool.GetGameObject ("Coin"));
		Assert.True (coin.activeSelf);
		Assert.Null (pool.GetGameObject ("Coin"));

		pool.SaveGameObject (coin);
		// Reset empties the pool, so an object saved before it is gone.
		pool.Reset ();
		Assert.Null (pool.GetGameObject ("Coin"));
	}

	[Fact]
	public void PoolDestroysWhatIsPastItsSize ()
	{
		Host.BuildMenu (server.url);
		TG_ObjectPooler.instance.maxSize = 1;
		TG_ObjectPooler.instance.SaveGameObject (new GameObject ("Coin"));
		GameObject second = new GameObject ("Coin");

		// With maxSize 1, the second object does not fit: SaveGameObject returns false and
		// destroys it. The == test against null is what sees a destroyed object, where Assert.Null
		// would not.
		Assert.False (TG_ObjectPooler.instance.SaveGameObject (second));
		Assert.True (second == null);
	}

	[Fact]
	public void OnlyTheKeptObjectOutlivesASceneLoad ()
	{
		InGame ();
		// Loading Menu drops the in-game objects; only TG_DataFunction's object lives on.
		SceneManager.LoadScene ("Menu");

		Assert.True (TG_DataFunction.instance != null);
		Assert.True (TG_StaticVars.instance == null);
	}

	// the rules that loading rests on
	[Fact]
	public void LoadFallsBackToTheFirstCostumeAndTheDefaultLanguage ()
	{
		Host.BuildMenu (server.url);
		TG_GameData data = TG_DataFunction.instance.gameData;
		// An unknown costume ID falls back to the first costume. With loadLanguage false, LoadAll
		// resets the language to English even though Indonesian was set.
		data.selectedCustomId = "unknown";
		data.loadLanguage = false;
		TG_LanguageManager.instance.languageID = "Indonesian";
		TG_DataFunction.instance.LoadAll ();
		Assert.Same (TG_CostumeManager.instance.allCostumes [0], TG_CostumeManager.instance.selectedCostume);
		Assert.Equal ("English", TG_LanguageManager.instance.languageID);

		data.loadLanguage = true;
		// A language that is not in the languages list also ends at English.
		data.languageID = "Unsupported";
		TG_DataFunction.instance.LoadAll ();
		Assert.Equal ("English", TG_LanguageManager.instance.languageID);
	}

	[Fact]
	public void LoadCompletesReachedChallengesAndRefillsUnknownSlots ()
	{
		Host.BuildMenu (server.url);
		TG_GameData data = TG_DataFunction.instance.gameData;
		// The saved counter of 100 is enough to mark coin100 completed.
		data.challenges = new List<TG_GameData.ChallengeData> { new TG_GameData.ChallengeData ("coin100", false, 100) };
		// The ID gone matches no challenge, so slot 2 is refilled with the first challenge that is
		// neither completed nor already current, here kill20.
		data.currentChallengesID = new List<string> { "jump10", "run1000", "gone" };
		TG_DataFunction.instance.LoadAll ();

		Assert.True (TG_ChallengeManager.instance.FindChallengeByID ("coin100").completed);
		Assert.Equal ("kill20", TG_ChallengeManager.instance.currentChallenges [2].id);
	}
}
