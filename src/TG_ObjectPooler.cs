/*
 * Recycles game objects by name. SaveGameObject deactivates an object, parents it under
 * poolerParent and adds it to a list for that name, capped at maxSize, with extras destroyed.
 * GetGameObject removes the oldest stored object of a name, reactivates it and detaches it from
 * its parent, or returns null when none is stored. The most recently awakened pooler is held in
 * the static instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class TG_ObjectPooler : MonoBehaviour {

	public static TG_ObjectPooler instance;

	public GameObject poolerParent;

	[HideInInspector]
  	public Dictionary<string, List<GameObject>> pooler;

  	public int maxSize = 500;

	void Awake ()
	{
		//delete this script if the other script exists
		if (instance != null) 
		{ 
			// This destroys only the earlier pooler component, not its game object.
			Destroy (instance); 
		}
		//get the reference of this script
		instance = this; 

	 	pooler = new Dictionary<string, List<GameObject>>();
	}

	public void Reset()
	{
		// Objects already stored are not destroyed; they stay inactive under poolerParent.
		pooler = new Dictionary<string, List<GameObject>>();
	}

	public bool SaveGameObject(GameObject go)
	{
		go.SetActive(false);
    	go.transform.SetParent(poolerParent.transform, false);
    	List<GameObject> goList;

    	// The object's current name is the key, so GetGameObject must be asked for exactly that
    	// name.
    	if (pooler.TryGetValue(go.name, out goList))
    	{
    		if (goList.Count < maxSize) 
    			goList.Add(go);
        	else {
	      		Destroy(go);
	      		// Returns false because the list was full and the object was destroyed instead of
	      		// stored.
	      		return false;
    		}
    	}
    	else
    	{
     		goList = new List<GameObject>();
    	 	goList.Add(go);

     		pooler.Add(go.name, goList);
    	} 

    	return true;
	}

	public GameObject GetGameObject(string name)
	{
		List<GameObject> goList;

		if (pooler.TryGetValue(name, out goList))
		{
			if (goList.Count > 0){
				GameObject foundGo = goList[0];
				goList.RemoveAt(0);
				foundGo.SetActive(true);
				foundGo.transform.SetParent(null, false);
				return foundGo;
			} else
				return null;
		} else{
			return null;
		}
	}
}
