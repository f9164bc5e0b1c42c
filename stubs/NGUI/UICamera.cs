// Stand-in for NGUI's UICamera (the NGUI package is not here). There is no screen to raycast, so the
// host sends the widget events itself through Notify.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	/// <summary>Sends funcName (with obj, e.g. OnPress's bool) to go, as NGUI does for a touched widget.</summary>
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go != null) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}
}
