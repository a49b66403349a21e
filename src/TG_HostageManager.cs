using System.Collections.Generic;
using UnityEngine;

public class TG_HostageManager : MonoBehaviour
{
	public static TG_HostageManager instance;

	public List<TG_Hostage> allHostages = new List<TG_Hostage> ();

	public List<TG_Hostage> unlockedHostages = new List<TG_Hostage> ();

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

	public TG_Hostage FindHostageWithID (string id)
	{
		return allHostages.Find (hostage => hostage.id == id);
	}

	public string FindUnlockedHostageToString ()
	{
		return string.Join (",", allHostages.FindAll (hostage => !hostage.isLocked).ConvertAll (hostage => hostage.id));
	}
}
