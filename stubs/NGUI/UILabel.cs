// Stand-in for NGUI's UILabel (the NGUI package is not here): the text it shows.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	private string mText = "";

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}
}
