/*
 * At startup, optionally lowers the fullscreen resolution by halving the device's native width and
 * height together. Awake copies the current screen resolution into the serialized fields. Start
 * runs the coroutine only when adjustResolution is set; otherwise no resolution is applied.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TG_MobileResolution : MonoBehaviour {

	[SerializeField]
	private bool adjustResolution;

	[SerializeField]
	private float minimumWidth;
	[SerializeField]
	private float minimumHeight;
	[SerializeField]
	private float currentWidth;
	[SerializeField]
	private float currentHeight;

	private float defWidth;
	private float defHeight;

	void Awake () {
		currentWidth = Screen.currentResolution.width;
		currentHeight = Screen.currentResolution.height;
	}

	// Use this for initialization
	void Start () {
		if (adjustResolution)
			StartCoroutine (AdjustResolution ());
	}

	IEnumerator AdjustResolution ()
	{
		int finalWidth = 0;
		int finalHeight = 0;

		if (currentWidth > minimumWidth && currentHeight > minimumHeight) {
			// Stops as soon as either side reaches or drops below its minimum. For example,
			// 1920x1080 with minimum 800x600 becomes 960x540 and stops, since 540 is not above
			// 600.
			while (currentWidth > minimumWidth && currentHeight > minimumHeight) {
				Debug.Log ("Reducing Resolution");
				currentWidth = currentWidth * 0.5f;
				currentHeight = currentHeight * 0.5f;
			} 

			yield return null;

			// If the last halving left a fraction, the size is doubled once to return to the
			// previous whole size. For example, 135 halved to 67.5 goes back to 135.
			if (currentHeight % 1 != 0 || currentWidth % 1 != 0) {
				Debug.Log ("is Decimal");
				currentWidth = currentWidth * 2;
				currentHeight = currentHeight * 2;

				finalWidth = (int)currentWidth;
				finalHeight = (int)currentHeight;

				Screen.SetResolution (finalWidth, finalHeight, true);
			} else {
				Debug.Log ("Not Decimal");

				finalWidth = (int)currentWidth;
				finalHeight = (int)currentHeight;

				Screen.SetResolution (finalWidth, finalHeight, true);
			}
		} else {
			Debug.Log ("Use Default Resolution");

			finalWidth = (int)currentWidth;
			finalHeight = (int)currentHeight;

			Screen.SetResolution (finalWidth, finalHeight, true);
		}

		Debug.Log ("final res : " + Screen.currentResolution.width + " x " + Screen.currentResolution.height);
	}
}
