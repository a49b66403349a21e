using UnityEngine;

public class TG_Statistic : MonoBehaviour
{
	public static TG_Statistic instance;

	public int jumpTimes;
	public float distanceLast;
	public float distanceTotal;
	public float distanceBest;
	public float destinationCurrent;
	public float destinationCounter;
	public int coinTotal;
	public int coinWallet;
	public int enemyKilledTotal;
	public int getPowerUpTotal;
	public bool randomHero;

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

	//the current destination is the next hostage to free, no further than the last one
	public void CalculateCurrentDestination ()
	{
		destinationCurrent = System.Math.Min (destinationCounter, TG_HostageManager.instance.allHostages.Count - 1);
	}

	public void InitCurrent ()
	{
		CalculateCurrentDestination ();
	}
}
