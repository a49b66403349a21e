using UnityEngine;

public class TG_StaticVars : MonoBehaviour
{
	public static TG_StaticVars instance;

	public TG_SettingScreen settingScreen;
	public MonoBehaviour resultScreen;
	public MonoBehaviour challengesScreen;
	public MonoBehaviour luckySpinScreen;
	public MonoBehaviour leaderboardScreen;
	public MonoBehaviour updateScreen;

	public GameObject facebookPanel;

	public TG_PlayGamesUI playGamesUI;

	public float savedTimeBeforePowerUp;

	void Awake()
	{
		//delete this script if the other script exists
		if (instance != null) 
		{ 
			Destroy (instance); 
		}
		//get the reference of this script
		instance = this; 
	}

	//a run starts with every screen hidden
	public void Init ()
	{
		settingScreen.gameObject.SetActive (false);
		resultScreen.gameObject.SetActive (false);
		challengesScreen.gameObject.SetActive (false);
		luckySpinScreen.gameObject.SetActive (false);
		leaderboardScreen.gameObject.SetActive (false);
		updateScreen.gameObject.SetActive (false);
		facebookPanel.SetActive (false);
		playGamesUI.playgamesPanel.SetActive (false);
	}
}
