using System.Collections.Generic;
using UnityEngine;

public class TG_LanguageManager : MonoBehaviour
{
	public static TG_LanguageManager instance;

	public string languageID = "English";

	public List<string> languages = new List<string> { "English", "Indonesian" };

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

	public void SetLanguage ()
	{
		if (!languages.Contains (languageID))
			SetDefaultLanguage ();
	}

	public void SetDefaultLanguage ()
	{
		languageID = "English";
	}
}
