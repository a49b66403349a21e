using UnityEngine;

public class TG_PlayerManager : MonoBehaviour
{
	public static TG_PlayerManager instance;

	public TG_CharControl mainCharControl;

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

	//ready the main character for the run
	public void Init ()
	{
		mainCharControl.gameObject.SetActive (true);
		mainCharControl.isGrounded = true;
		mainCharControl.isAttacking = false;
	}
}
