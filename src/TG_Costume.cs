/// <summary>
/// One costume's id and lock state, locked unless set otherwise.
/// </summary>
[System.Serializable]
public class TG_Costume
{
	public string id;

	public bool isLocked = true;
}
