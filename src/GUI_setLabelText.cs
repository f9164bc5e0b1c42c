/*
 * MonoBehaviour with empty Start and Update; adding it changes nothing.
 */
using UnityEngine;

public class GUI_setLabelText: MonoBehaviour
{
	private void Start ()
    {
	}
	
	private void Update ()
    {	
	}
}
