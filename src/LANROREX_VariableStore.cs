/*
 * Holds inspector-assigned references to the scene's managers, camera and player, plus platform
 * and player-alive flags set on Awake.
 */
#pragma warning disable 11001

using UnityEngine;


/// <summary>
/// A single tagged object holding references to the game's services. It is reached through
/// LANROREX_StaticFunctions.GetVariableStore.
/// </summary>
public class LANROREX_VariableStore : MonoBehaviour
{
	public bool bMobile;
	public bool bEditor;
	public bool bPlayerAlive;
	public LANROREX_Input scrptInput;
	public LANROREX_Benchmark scrptBenchmark;
	public LANROREX_PoolManager scrptPoolManager;
	public LANROREX_Sound scrptSound;
	public LANROREX_DataLocal scrptLocalSaving;
	public LANROREX_DataManager scrptDataManager;
	public Camera camCamera;
	public LANROREX_CameraFollow scrptCamera;
	public LANROREX_Game scrptGame;
	public LANROREX_Particle scrptParticle;
	public LANROREX_CheckpointManager scrptCheckpoint;
	public LANROREX_StatManager scrptStat;
	public LANROREX_MusicManager scrptMusicManager;
	public AI_Biped scrptPlayer;
	
	
	private void Awake()
	{
		// Mobile means an Android or iPhone player build; other platforms leave this false.
		bMobile = Application.platform == RuntimePlatform.Android
					|| Application.platform == RuntimePlatform.IPhonePlayer;
		// Only the macOS and Windows editors count as the editor.
		bEditor = Application.platform == RuntimePlatform.OSXEditor
					|| Application.platform == RuntimePlatform.WindowsEditor;
		// The player is marked alive each time the store awakes.
		bPlayerAlive = true;
	}

}
