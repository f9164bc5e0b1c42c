// Stand-in for NGUI's UIRoot (the NGUI package is not here): only the members the game sets.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public bool automatic = true;
	public int manualHeight = 720;
}
