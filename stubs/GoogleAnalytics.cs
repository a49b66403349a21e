// Stand-in for the Google Analytics plug-in and its service: StartTracking() makes the Client,
// which keeps each hit that it is sent and logs it.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalytics
{
	public static GoogleAnalytics Client;

	public readonly List<string> hits = new List<string> ();

	public static void StartTracking ()
	{
		Client = new GoogleAnalytics ();
	}

	public void SendEventHit (string category, string action, string label, int value, bool nonInteraction)
	{
		Send ("event " + category + "/" + action + "/" + label + "/" + value);
	}

	public void SendTransactionHit (string id, string affiliation, string currencyCode, float revenue, float shipping, float tax)
	{
		Send ("transaction " + id + "/" + affiliation + "/" + revenue + " " + currencyCode);
	}

	public void SendScreenHit (string screenName)
	{
		Send ("screen " + screenName);
	}

	void Send (string hit)
	{
		hits.Add (hit);
		Debug.Log ("analytics hit: " + hit);
	}
}
