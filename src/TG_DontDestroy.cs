/*
 * Keeps the attached game object alive across later scene loads, starting from its first frame.
 */
using UnityEngine;

public class TG_DontDestroy : MonoBehaviour
{
	void Start () {
		DontDestroyOnLoad (gameObject);
	}

	void Update () {
		
	}
}
