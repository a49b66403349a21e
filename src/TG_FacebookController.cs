using UnityEngine;

public class TG_FacebookController : MonoBehaviour
{
	public static TG_FacebookController instance;

	public bool hasLoginFB;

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
}
