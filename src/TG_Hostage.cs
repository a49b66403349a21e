/// <summary>
/// One hostage's id and lock state, locked unless set otherwise.
/// </summary>
[System.Serializable]
public class TG_Hostage
{
	public string id;

	public bool isLocked = true;
}
