// Stand-in for the on-screen joystick script used with NGUI (not here): its position, -1..1 on each
// axis, which the host sets in place of a dragged thumb.
using UnityEngine;

public class UIJoystick : MonoBehaviour
{
	public Vector2 position;
}
