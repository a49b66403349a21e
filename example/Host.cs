/*
 * Builds the game's two scenes by hand and drives frames. BuildMenu puts every manager script on
 * one object, fills their lists, sets the resolution script's private fields by reflection, then
 * sends Awake and Start to that object. BuildInGame makes the player, main character, UI and
 * initializer objects and sends Awake to all four before Start to any, so every static instance
 * set in Awake exists before the first Start runs. Frame lists the given keys as pressed, sends
 * Update to each active object, then clears the keys.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// plays the engine's part: builds the scenes' objects as Unity's scene loader would, and runs frames
public static class Host
{
	// the menu scene's kept object, with the managers and what the scene holds; sends it Awake, then Start
	public static GameObject BuildMenu (string basePhpUrl)
	{
		GameObject managers = new GameObject ("Managers");
		managers.AddComponent<TG_DontDestroy> ();
		managers.AddComponent<TG_DataFunction> ();
		managers.AddComponent<TG_GameManager> ();
		// Only costume 0 starts unlocked; the other two keep isLocked true from its default.
		managers.AddComponent<TG_CostumeManager> ().allCostumes = new List<TG_Costume> {
			new TG_Costume { id = "0", isLocked = false }, new TG_Costume { id = "1" }, new TG_Costume { id = "2" } };
		managers.AddComponent<TG_HostageManager> ().allHostages = new List<TG_Hostage> {
			new TG_Hostage { id = "0" }, new TG_Hostage { id = "1" }, new TG_Hostage { id = "2" } };
		TG_ChallengeManager challenges = managers.AddComponent<TG_ChallengeManager> ();
		challenges.allChallenges = new List<TG_Challenge> {
			new TG_Challenge { id = "jump10", targetCounter = 10 }, new TG_Challenge { id = "coin100", targetCounter = 100 },
			new TG_Challenge { id = "run1000", targetCounter = 1000 }, new TG_Challenge { id = "kill20", targetCounter = 20 } };
		// Three empty slots: the challenge manager's Start fills each null slot with the first
		// challenge neither completed nor already slotted, so from a fresh list they get jump10,
		// coin100 and run1000, and kill20 waits.
		challenges.currentChallenges = new TG_Challenge[3];
		managers.AddComponent<TG_LanguageManager> ();
		managers.AddComponent<TG_Statistic> ();
		managers.AddComponent<TG_MobileManager> ().basePhpUrl = basePhpUrl;
		managers.AddComponent<TG_FacebookController> ();
		managers.AddComponent<TG_GoogleAnalyticManager> ();
		GameObject pool = new GameObject ("Pool");
		pool.transform.SetParent (managers.transform, false);
		managers.AddComponent<TG_ObjectPooler> ().poolerParent = pool;
		TG_MobileResolution resolution = managers.AddComponent<TG_MobileResolution> ();
		SetSerializedField (resolution, "adjustResolution", true);
		SetSerializedField (resolution, "minimumWidth", 480f);
		SetSerializedField (resolution, "minimumHeight", 320f);

		// Awake must reach every manager before Start so each sets its instance first; Start then
		// fills the challenge slots.
		managers.SendMessage ("Awake");
		managers.SendMessage ("Start");
		return managers;
	}

	// the in-game scene's objects, the initializer last; sends them Awake, then Start
	public static void BuildInGame ()
	{
		GameObject player = new GameObject ("Player");
		GameObject mainChar = new GameObject ("MainChar");
		player.AddComponent<TG_PlayerManager> ().mainCharControl = mainChar.AddComponent<TG_CharControl> ();

		GameObject ui = new GameObject ("UI");
		TG_StaticVars vars = ui.AddComponent<TG_StaticVars> ();
		vars.settingScreen = AddScreen<TG_SettingScreen> ("SettingScreen", ui);
		vars.resultScreen = AddScreen<MonoBehaviour> ("ResultScreen", ui);
		vars.challengesScreen = AddScreen<MonoBehaviour> ("ChallengesScreen", ui);
		vars.luckySpinScreen = AddScreen<MonoBehaviour> ("LuckySpinScreen", ui);
		vars.leaderboardScreen = AddScreen<MonoBehaviour> ("LeaderboardScreen", ui);
		vars.updateScreen = AddScreen<MonoBehaviour> ("UpdateScreen", ui);
		vars.facebookPanel = AddScreen<MonoBehaviour> ("FacebookPanel", ui).gameObject;
		vars.playGamesUI = AddScreen<TG_PlayGamesUI> ("PlayGamesUI", ui);
		vars.playGamesUI.playgamesPanel = AddScreen<MonoBehaviour> ("PlayGamesPanel", vars.playGamesUI.gameObject).gameObject;

		GameObject initializer = new GameObject ("Initializer");
		initializer.AddComponent<TG_Initializer> ();

		// Initializer is last, so within each pass its Awake and Start follow the others'.
		GameObject[] scene = { player, mainChar, ui, initializer };
		foreach (GameObject go in scene)
			go.SendMessage ("Awake");
		foreach (GameObject go in scene)
			go.SendMessage ("Start");
	}

	// one frame: the keys pressed in it, then Update on every active object
	public static void Frame (params KeyCode[] keys)
	{
		Input.keysDown.AddRange (keys);
		// Only objects active in the hierarchy are found, so a hidden screen, or any child of a
		// hidden parent, gets no Update.
		foreach (GameObject go in Object.FindObjectsOfType<GameObject> ())
			go.SendMessage ("Update");
		// Clearing after the Updates keeps a key pressed for this one frame only.
		Input.keysDown.Clear ();
	}

	static T AddScreen<T> (string name, GameObject parent) where T : MonoBehaviour, new()
	{
		GameObject screen = new GameObject (name);
		screen.transform.SetParent (parent.transform, false);
		return screen.AddComponent<T> ();
	}

	static void SetSerializedField (object component, string field, object value)
	{
		// GetField returns null for a missing or public field name, and SetValue then throws.
		component.GetType ().GetField (field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue (component, value);
	}
}
