/*
 * Runs a per-frame delegate state machine: the renderer stays opaque white for fOpaqueDuration
 * seconds, then its alpha falls linearly to zero over fFadeDuration. Finally it raises
 * evtFadeOutDone and deactivates the object. evtFadeOutStart is raised on the first opaque frame,
 * and Start resets Time.timeScale to 1.
 */
using UnityEngine;

[RequireComponent( typeof( Renderer ) )]
public class TWEAK_MaterialFadeOut : MonoBehaviour 
{
	public delegate void tweakHandler();
	public event tweakHandler evtFadeOutStart;
	public event tweakHandler evtFadeOutDone;
	
	public float fOpaqueDuration = 2.0f;
	public float fFadeDuration = 0.5f;
	
	private Color colMain;
	
	private float fOpaqueTimer;
	private float fFadeTimer;

	public delegate void FState();
	protected FState StateMethod;

	// Use this for initialization
	void Start() 
	{
		Time.timeScale = 1.0f;
		fOpaqueTimer = 0.0f;
		fFadeTimer = 0.0f;
		
		colMain = new Color( 1.0f,1.0f,1.0f,1.0f );
		renderer.material.color = colMain;
		
		StateMethod = new FState(StayOpaque);
	}
	
	// Update is called once per frame
	void Update() 
	{		
		if (StateMethod != null)
		{
			StateMethod();
		}
	}
	
	
	private void StayOpaque()
	{
		if ( fOpaqueTimer < fOpaqueDuration )
		{
			// Fires once, on the first frame of the opaque phase.
			if ( evtFadeOutStart != null && fOpaqueTimer == 0.0f )
			{
				evtFadeOutStart();
			}			
			fOpaqueTimer += Time.deltaTime * Time.timeScale;
		}
		else
		{
			fFadeTimer = 0.0f;
			StateMethod = new FState(FadeOut);
		}
	}
	
	private void FadeOut()
	{
		if ( fFadeTimer < fFadeDuration )
		{
			fFadeTimer += Time.deltaTime * Time.timeScale;
			// With fFadeDuration 0.5, after 0.2 s alpha is 1 - 0.2/0.5 = 0.6; the last step can
			// dip below zero, and the else branch then sets exactly 0.
			colMain.a = 1.0f - (fFadeTimer / fFadeDuration);
			renderer.material.color = colMain;
		}
		else
		{
			colMain.a = 0.0f;
			renderer.material.color = colMain;
			StateMethod = new FState(Exit);
		}
	}
	
	private void Exit()
	{
		if ( evtFadeOutDone != null ) {evtFadeOutDone();}
		// Disabling the component stops Update, so Exit and the done event run only once.
		enabled = false;
		gameObject.active = false;
	}
}
