using UnityEngine;

public class TWEAK_ResetPrefs : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		Debug.Log( "DELETE ALL" );
		// Wipes every saved preference each time an object carrying this component starts.
		PlayerPrefs.DeleteAll();
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
