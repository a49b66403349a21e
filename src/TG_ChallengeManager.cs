using System.Collections.Generic;
using UnityEngine;

public class TG_ChallengeManager : MonoBehaviour
{
	public static TG_ChallengeManager instance;

	public List<TG_Challenge> allChallenges = new List<TG_Challenge> ();

	//the slots of the challenges currently given
	public TG_Challenge[] currentChallenges;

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

	void Start ()
	{
		for (int i = 0; i < currentChallenges.Length; i++)
		{
			if (currentChallenges [i] == null)
				GetChallenge (i);
		}
	}

	public TG_Challenge FindChallengeByID (string id)
	{
		return allChallenges.Find (challenge => challenge.id == id);
	}

	public void ReassignCounter (TG_Challenge challenge)
	{
		if (challenge.currentCounter >= challenge.targetCounter)
			challenge.completed = true;
	}

	//put the first challenge that is neither completed nor current into the slot
	public void GetChallenge (int slot)
	{
		currentChallenges [slot] = allChallenges.Find (challenge => !challenge.completed && System.Array.IndexOf (currentChallenges, challenge) < 0);
	}
}
