/*
 * Singleton that holds the tutorial and reward flags that TG_DataFunction saves and loads, and the
 * screen scale factors computed once in Awake. It keeps the screen in landscape, falling back to
 * the last landscape side when the device is held upright. When the app is paused or loses focus,
 * or Home or Menu is pressed, it opens the settings screen and sets time scale to 0, unless a
 * blocking screen is open or a connection is in progress. Regaining focus recalculates the gift
 * and skip timers.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TG_GameManager : MonoBehaviour
{
	public bool mainMenuPlayed;

	public static TG_GameManager instance;

	public string currency;

	[HideInInspector] public float scale = 1f;
	[HideInInspector] public float scaleX = 1f;
	[HideInInspector] public float scaleY = 1f;

	[HideInInspector] public int scaleRounded = 1;
	[HideInInspector] public int scaleXRounded = 1;
	[HideInInspector] public int scaleYRounded = 1;

	public int normalScreenWidth = 480;
	public int normalScreenHeight = 320;

	/// <summary>
	/// Saved and loaded by TG_DataFunction as a 1 or 0 int.
	/// </summary>
	public bool tutorialOn = true;

	public string inGameScene = "InGame";

	[Header("Reward Flag")]
	public bool rewardExtraLife = false;
	public bool rewardShield = false;
	public bool rewardRandomPowerUp = false;
	public bool rewardBoost250m = false;
	public bool rewardBoost500m = false;
	public bool rewardCoinsDouble = false;
	public bool rewardCoinsTriple = false;
	public bool rewardStart2Hero = false;
	public bool rewardStart3Hero = false;

	public ScreenOrientation lastScreenOrientation;

	void Awake()
	{
		//delete this script if the other script exists
		if (instance != null) 
		{ 
			Destroy (instance); 
		}
		//get the reference of this script
		instance = this; 

		// Computed in Awake so the scale values are ready before any Start runs.
		CalculateRatio ();
	}

	void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus)
		{
			if (TG_StaticVars.instance != null && TG_StaticVars.instance.settingScreen != null) {
				// Each open screen listed here, or a connection in progress, makes the pause leave
				// the game as it is.
				if (TG_StaticVars.instance.resultScreen.gameObject.activeInHierarchy) {
					return;
				}
				if (TG_StaticVars.instance.challengesScreen.gameObject.activeInHierarchy) {
					return;
				}
				if (TG_StaticVars.instance.luckySpinScreen.gameObject.activeInHierarchy) {
					return;
				}
				if (TG_StaticVars.instance.settingScreen.gameObject.activeInHierarchy) {
					return;
				}
				if (TG_StaticVars.instance.leaderboardScreen.gameObject.activeInHierarchy) {
					return;
				}
				if (TG_StaticVars.instance.facebookPanel.activeInHierarchy) {
					return;
				}
				if (TG_StaticVars.instance.playGamesUI.playgamesPanel.activeInHierarchy) {
					return;
				}
				if (TG_StaticVars.instance.updateScreen.gameObject.activeInHierarchy) {
					return;
				}

				if (TG_MobileManager.instance.isConnecting) {
					return;
				}
					
				TG_StaticVars.instance.settingScreen.ShowOnInGame ();

				Time.timeScale = 0f;

				// Assigned after time scale is set to 0, so the stored value is 0.
				TG_StaticVars.instance.savedTimeBeforePowerUp = Time.timeScale;
			}

		}
		else
		{
		}
	}

	void OnApplicationFocus(bool focusStatus)
	{
		if (!focusStatus)
		{
			if (TG_StaticVars.instance != null && TG_StaticVars.instance.settingScreen != null) {
				if (TG_StaticVars.instance.resultScreen.gameObject.activeInHierarchy) {
					return;
				}
				if (TG_StaticVars.instance.challengesScreen.gameObject.activeInHierarchy) {
					return;
				}
				if (TG_StaticVars.instance.luckySpinScreen.gameObject.activeInHierarchy) {
					return;
				}
				if (TG_StaticVars.instance.settingScreen.gameObject.activeInHierarchy) {
					return;
				}
				if (TG_StaticVars.instance.leaderboardScreen.gameObject.activeInHierarchy) {
					return;
				}
				if (TG_StaticVars.instance.facebookPanel.activeInHierarchy) {
					return;
				}
				if (TG_StaticVars.instance.playGamesUI.playgamesPanel.activeInHierarchy) {
					return;
				}
				if (TG_StaticVars.instance.updateScreen.gameObject.activeInHierarchy) {
					return;
				}

				if (TG_MobileManager.instance.isConnecting) {
					return;
				}
					
				TG_StaticVars.instance.settingScreen.ShowOnInGame ();

				Time.timeScale = 0f;

				TG_StaticVars.instance.savedTimeBeforePowerUp = Time.timeScale;
			}
		}
		else
		{
			if (TG_DataFunction.instance != null) {
				// Shortens the gift and skip timers by the time passed since gameData.lastDate.
				TG_DataFunction.instance.CalculateGiftTime();
			}
		}
	}

	// Use this for initialization
	void Start () 
	{
		Screen.orientation = ScreenOrientation.LandscapeLeft;

	}

	void CalculateRatio ()
	{
		// Example on 1920x1080: scale starts at 4, but 320 times 4 is 1280, taller than 1080, so
		// scale becomes 3.375; scaleX is 4, scaleY 3.375, rounded 3, 4 and 3.
		scale = (float) Screen.width / normalScreenWidth;

		float tinggiSesuaiWidth = normalScreenHeight * scale;

		if (tinggiSesuaiWidth > Screen.height)
		{
			scale = (float) Screen.height / normalScreenHeight;
		}

		scaleX = (float) Screen.width / normalScreenWidth;
		scaleY = (float) Screen.height / normalScreenHeight;

		scaleRounded = Mathf.FloorToInt(scale);
		scaleXRounded = Mathf.FloorToInt(scaleX);
		scaleYRounded = Mathf.FloorToInt(scaleY);
	}

	public void Jump ()
	{
		TG_PlayerManager.instance.mainCharControl.JumpUI ();
	}

	public void Attack ()
	{
		TG_PlayerManager.instance.mainCharControl.Attack ();
	}

	void Update ()
	{
		// Only the landscape branches update lastScreenOrientation; portrait positions reuse it,
		// and any other orientation changes nothing.
		if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft)
		{
			Screen.orientation = ScreenOrientation.LandscapeLeft;

			lastScreenOrientation = Screen.orientation;
            
        } else if (Input.deviceOrientation == DeviceOrientation.LandscapeRight)
		{
			Screen.orientation = ScreenOrientation.LandscapeRight;

			lastScreenOrientation = Screen.orientation;
		} else if (Input.deviceOrientation == DeviceOrientation.Portrait)
		{
			Screen.orientation = lastScreenOrientation; 
		} else if (Input.deviceOrientation == DeviceOrientation.PortraitUpsideDown)
		{
			Screen.orientation = lastScreenOrientation;
		}

		CheckInput ();
	}

	void CheckInput ()
	{
		// Only the result and challenges screens block the pause here, fewer than the focus and
		// pause handlers check.
		if (Input.GetKeyDown (KeyCode.Home) || Input.GetKeyDown(KeyCode.Menu))
		{
			if (TG_StaticVars.instance.resultScreen.gameObject.activeInHierarchy) {
				return;
			}
			if (TG_StaticVars.instance.challengesScreen.gameObject.activeInHierarchy) {
				return;
			}

			TG_StaticVars.instance.settingScreen.ShowOnInGame ();

			Time.timeScale = 0f;

			TG_StaticVars.instance.savedTimeBeforePowerUp = Time.timeScale;
		}
	}
}
