/*
 * Holds one player's saved progress, settings, currency counters and reward flags as a single
 * serializable record, with per-challenge progress kept as a list of the nested ChallengeData
 * struct. The constructor creates all four lists empty, and Init recreates any of them that is
 * null, so callers can add to the lists without checking for null.
 */
using System.Collections.Generic;

[System.Serializable]
public class TG_GameData
{
	public string id;

	public List<string> unlockedCustomIds;

	/// <summary>
	/// A new record starts with the custom whose id is "0" selected.
	/// </summary>
	public string selectedCustomId = "0";

	public List<string> unlockedHostageIds;

	public List<ChallengeData> challenges;

	public List<string> currentChallengesID;

	public float giftTime;

	public System.DateTime lastDate = System.DateTime.Now;

	public int notificationID;

	public int currentTime;

	public float skipTime;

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

	public string languageID = "English";

	public bool loadLanguage = false;

	/// <summary>
	/// Stored as an int rather than a bool; a new record starts with it set to 1.
	/// </summary>
	public int isTutorialOn = 1;

	public bool rateDone;
	public int rateCounter;

	public string deviceID = string.Empty;

	public bool hasLoginFB = false;

	public bool randomHero;

	public bool rewardExtraLife = false;
	public bool rewardShield = false;
	public bool rewardRandomPowerUp = false;
	public bool rewardBoost250m = false;
	public bool rewardBoost500m = false;
	public bool rewardCoinsDouble = false;
	public bool rewardCoinsTriple = false;
	public bool rewardStart2Hero = false;
	public bool rewardStart3Hero = false;

	public TG_GameData()
	{
		unlockedCustomIds = new List<string>();
		unlockedHostageIds = new List<string>();
		challenges = new List<ChallengeData> ();
		currentChallengesID = new List<string> ();
	}

	/// <summary>
	/// Only lists that are null are replaced, so entries already loaded are kept and calling this
	/// more than once is harmless.
	/// </summary>
	public void Init()
	{
		if (unlockedCustomIds == null) {
			unlockedCustomIds = new List<string> ();
		}

		if (unlockedHostageIds == null) {
			unlockedHostageIds = new List<string> ();
		}

		if (challenges == null) {
			challenges = new List<ChallengeData> ();
		}
		if (currentChallengesID == null) {
			currentChallengesID = new List<string> ();
		}
	}

	[System.Serializable]
	public struct ChallengeData
	{
		public string id;
		public bool completed;
		public int counter;

		/// <summary>
		/// Every parameter is optional, so new ChallengeData("a") gives challenge "a" marked
		/// incomplete with a counter of 0.
		/// </summary>
		public ChallengeData(string paramId = "", bool paramCompleted = false, int paramCounter = 0)
		{
			this.id = paramId;
			this.completed = paramCompleted;
			this.counter = paramCounter;
		}
	}

}
