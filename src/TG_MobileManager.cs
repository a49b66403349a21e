using UnityEngine;

public class TG_MobileManager : MonoBehaviour
{
	public static TG_MobileManager instance;

	public bool rateDone;
	public int rateCounter;

	public string deviceID;
	public string oldDeviceID;

	public bool connected;
	public bool isConnecting;

	//the save server's address, set in the scene
	public string basePhpUrl;

	public string playerID;
	public string os = "android";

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

	public void RegisterDevice ()
	{
		deviceID = SystemInfo.deviceUniqueIdentifier;

		isConnecting = true;

		Social.localUser.Authenticate (success => {
			isConnecting = false;
			connected = success;

			if (success)
				playerID = Social.localUser.id;
		});
	}
}
