[System.Serializable]
public class TG_Challenge
{
	public string id;

	public bool completed;

	public int currentCounter;

	//the counter that completes the challenge
	public int targetCounter;
}
