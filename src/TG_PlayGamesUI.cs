/*
 * A UI script that only holds its Play Games panel.
 */
using UnityEngine;

public class TG_PlayGamesUI : MonoBehaviour
{
	public GameObject playgamesPanel;
}
