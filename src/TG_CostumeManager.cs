/*
 * Keeps the list of costumes and the selected one behind a static instance, and finds costumes by
 * ID.
 */
using System.Collections.Generic;
using UnityEngine;

public class TG_CostumeManager : MonoBehaviour
{
	public static TG_CostumeManager instance;

	public List<TG_Costume> allCostumes = new List<TG_Costume> ();

	public List<TG_Costume> unlockedCostumes = new List<TG_Costume> ();

	public TG_Costume selectedCostume;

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

	public TG_Costume FindCostumeWithID (string id)
	{
		return allCostumes.Find (costume => costume.id == id);
	}

	public string FindUnlockedCostumeToString ()
	{
		// Lists the IDs whose isLocked is false, in allCostumes order and joined by commas, such
		// as "0,2"; unlockedCostumes is not read here.
		return string.Join (",", allCostumes.FindAll (costume => !costume.isLocked).ConvertAll (costume => costume.id));
	}
}
