// Stand-in for NGUI's UIAnchor (the NGUI package is not here): only the camera the game sets.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	public Camera uiCamera;
}
