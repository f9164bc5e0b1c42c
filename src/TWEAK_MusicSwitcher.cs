/*
 * Asks the shared music manager to play sMusicName whenever any collider enters this trigger; the
 * manager is fetched once in Start.
 */
using UnityEngine;

public class TWEAK_MusicSwitcher : MonoBehaviour 
{
	public string sMusicName;
	
	private LANROREX_MusicManager scrptMusicManager;
	
	// Use this for initialization
	void Start()
	{
		scrptMusicManager = LANROREX_StaticFunctions.GetVariableStore().scrptMusicManager;
	}
	
	void OnTriggerEnter( Collider _col )
	{
		scrptMusicManager.PlayMusic( sMusicName , 0, 0, true, 0.4f );
	}
}
