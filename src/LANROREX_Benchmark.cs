/*
 * Tunes rendering quality while the game runs. StartBenchmark stores a callback and camera, copies
 * 32 base layer cull distances and switches the Update-driven state delegate to Benchmark. Each
 * fUpdateInterval it averages frame rate: above 28.8 it climbs one quality level, and otherwise it
 * steps down one. Each level sets a camera far plane and shifts every layer cull distance, with
 * fog optionally following, or swaps the medium and high object groups. The benchmark ends on a
 * fast interval once the top has been reached or a slow one was seen, or on a slow interval at the
 * lowest level. Ending calls the callback with true and removes the component.
 */
using UnityEngine;
	
public class LANROREX_Benchmark : MonoBehaviour
{
	private delegate void FState();
	private FState StateMethod;
	
	private LANROREX_VariableStore	scrptVariableStore;
	
	public float		fUpdateInterval;
	
	public Transform 	trsfBenchmarkObjs;
	
	public Transform[] 	trsfHighObjs;
	public Transform[] 	trsfMediumObjs;
	
	public float[] 	    tLayersCullDistancesLow;
	float[] 	        tCurLayersCullDistances;
	
	public bool 		bSetFogDistance;
	
	private const int 	iMaxQuality = 6;
	private const int 	iMinQuality = 1;
	
	private int 		iCurLayerDistance;
	
	private Delegates.FunctionCallBackBenchmark				fctDelegate;
	
	private Camera		camCamera;
	
	private bool		bMaxQualityReached = false;
	
	private int 		iFrames;
	private float		fAccum;
	private float		fTimeleft;
	private float		fFPS;
	
	private enum iCullingDistanceMode
	{
		Medium,
		High
	}

	private int iQuality;

	// ==========

	public void StartBenchmark(Delegates.FunctionCallBackBenchmark _fctDelegate, Camera _camCamera)
	{
		scrptVariableStore = LANROREX_StaticFunctions.GetVariableStore();

		fctDelegate	= _fctDelegate;
		camCamera	= _camCamera;

		if(fctDelegate == null)
			Debug.LogError("Call back non passÃ©e en lien dans le startbenchmark");
		if(camCamera == null)
			Debug.LogError("CamÃ©ra non passÃ©e en lien dans le startbenchmark");
			
		tCurLayersCullDistances = new float[32];
		// tLayersCullDistancesLow must hold at least 32 entries, one per Unity layer. The copy is
		// what gets shifted later, so the inspector array stays unchanged.
		for (int i = 0; i < 32; ++i)
			tCurLayersCullDistances[i] = tLayersCullDistancesLow[i];

		if(scrptVariableStore.bEditor)
		{
			fUpdateInterval = 0.2f;
		}

		StateMethod = EnterBenchmark;
	}
	
	/// <summary>
	/// The parameter hides the field of the same name. Levels: 1 sets 55; 2, 3 and 5 set 65, 75 and
	/// 80 going up, or one step lower going down; 4 swaps the object groups; 6 only marks the
	/// maximum.
	/// </summary>
	void IncreaseQuality(int iQuality, bool _bIncrease)
	{
		switch (iQuality)
		{
			case iMaxQuality:
				bMaxQualityReached = true;
				break;
			case iMaxQuality - 1:
				if(_bIncrease)
					SetCullingDistance(80);
				else
					SetCullingDistance(75);
				break;
			case iMaxQuality - 2:
				ActivateObjsClass((int)iCullingDistanceMode.High, _bIncrease);
				// Going up to level 4 shows the high group and hides the medium one; going down
				// reverses it.
				ActivateObjsClass((int)iCullingDistanceMode.Medium, !_bIncrease);
				break;
			case iMaxQuality - 3:
				if(_bIncrease)
					SetCullingDistance(75);
				else
					SetCullingDistance(65);
				break;
			case iMaxQuality - 4:
				if(_bIncrease)
					SetCullingDistance(65);
				else
					SetCullingDistance(55);
				break;
			case iMaxQuality - 5:
				SetCullingDistance(55);
				break;
			default: break;
		}
	}

	void SetCullingDistance(int _iDistance)
	{
		camCamera.far = _iDistance;
		if(bSetFogDistance)
		{
			// Fog ends 5 units before the far plane: a distance of 75 gives 10 to 70.
			RenderSettings.fogStartDistance = 10;
			RenderSettings.fogEndDistance = _iDistance - 5;
		}
		// iCurLayerDistance starts at 0, so the first call with 55 adds 55 to every layer; a later
		// move to 65 adds 10. Each layer ends up as its base value plus the current distance.
		int deltaDistance = _iDistance - iCurLayerDistance;
		
		iCurLayerDistance = _iDistance;
		
		for (int i = 0; i < 32; ++i)
			tCurLayersCullDistances[i] += deltaDistance;
		
		// The whole array is assigned each time; changing camCamera.layerCullDistances in place
		// has no effect on the camera.
		camCamera.layerCullDistances = tCurLayersCullDistances;
	}

	void ActivateObjsClass(int _iTypes, bool _b)
	{
		Transform[] trsfClassBenchmarks = null;
		switch(_iTypes)
		{
			case (int) iCullingDistanceMode.Medium:
				trsfClassBenchmarks = trsfMediumObjs;
				break;
			case (int) iCullingDistanceMode.High:
				trsfClassBenchmarks = trsfHighObjs;
				break;
			default: break;
		}
		
		if(trsfClassBenchmarks != null)
		{
			foreach(Transform trsfObj in trsfClassBenchmarks)
			{
				trsfObj.gameObject.SetActiveRecursively(_b);	
			}
		}
		else
		{
			Debug.LogError("Les groupe d'objets medium ou high n'ont pas Ã©tÃ© attribuÃ© dans l'inspector");		
		}
		
	}

	void ComputeFPS()
	{
		// Averages the per-frame samples: 10 frames summing to 300 give 30 FPS.
		fFPS 			= fAccum / iFrames;
		fTimeleft 		= fUpdateInterval;
		fAccum			= 0;
		iFrames			= 0;
	}

	void Awake () 
	{
		StateMethod = EnterIdle;
	}

	void Update () 
	{
		StateMethod();
	}
	
	//Idle
	private void EnterIdle()
	{
		StateMethod = Idle;
	}

	private void Idle()
	{
		
	}

	//Benchmark
	private void EnterBenchmark()
	{
		bMaxQualityReached 	= false;
		fTimeleft 			= fUpdateInterval;

		StateMethod = Benchmark;
	}

	private void Benchmark()
	{
		fTimeleft -= Time.deltaTime;
		
		if (fTimeleft < fUpdateInterval)
		{
			// One sample per frame: a timeScale of 1 over a smoothed 0.033 s frame adds about 30.
			fAccum += Time.timeScale / Time.smoothDeltaTime;
			++iFrames;
      
			if (fTimeleft <= 0)
			{	
				ComputeFPS();
				
				if(fFPS > 28.8f)
				{
					if(bMaxQualityReached)
					{
						EndBenchmark();
					}
					else
					{				
						// Incrementation de la qualitÃ© + incrementation elements graphique
						iQuality++;
						
						IncreaseQuality(iQuality, true);
					}
				}
				else
				{
					// Once any interval is slow, the next fast interval ends the benchmark instead
					// of climbing again. Example: slow at level 4 drops to 3, and a fast interval
					// after that ends there.
					bMaxQualityReached = true;
					
					// iQuality starts at 0, so a slow first interval ends at once with no level
					// applied.
					if(iQuality <= iMinQuality)
					{
						EndBenchmark();
					}
					else
					{
						// DÃ©crementation de la qualitÃ© + suppression des elements graphiques
						IncreaseQuality(iQuality, false);
						
						// The settings are applied for the current level before decrementing: a
						// slow interval at level 3 sets 65, which is level 2's distance.
						iQuality--;
					}
				}
			}
		}

	}
	
	private void EndBenchmark()
	{
		if(trsfBenchmarkObjs != null)
		{
			Destroy(trsfBenchmarkObjs.gameObject);
		}
		
		fctDelegate(true);
		// Removes only this component; its GameObject stays.
		Destroy (gameObject.GetComponent<LANROREX_Benchmark>());
	}
}
