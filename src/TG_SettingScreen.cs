using UnityEngine;

public class TG_SettingScreen : MonoBehaviour
{
	//show the settings over the game
	public void ShowOnInGame ()
	{
		gameObject.SetActive (true);
	}
}
