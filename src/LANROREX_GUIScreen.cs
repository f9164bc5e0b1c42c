/*
 * Base for NGUI screens. Start builds a UI root with its own orthographic camera that renders only
 * `layer`, plus an anchor and a panel exposed as goUiAnchor for subclasses to parent widgets to.
 * Update runs whatever state delegate a subclass has set.
 */
using UnityEngine;

public class LANROREX_GUIScreen : MonoBehaviour {

	public delegate void FState();
	protected FState StateMethod;

	[HideInInspector]
	public GameObject goUiAnchor;
	[HideInInspector]
	public bool isReady;
	public int layer = 9 ;

	protected virtual void Start () {
		CreateNewUI();
	}
	
	protected virtual void Update() {
				if (StateMethod != null)
						StateMethod ();
	}


	

    
	protected void CreateNewUI(){
        GameObject UIroot = null;
        UIroot = new GameObject("UI Root (2D)"); 
        UIroot.AddComponent<UIRoot>();

			UIRoot UIRootObject = UIroot.GetComponent<UIRoot>();
							if(UIRootObject != null){
										UIRootObject.automatic = false;
                                         // Fixed virtual height: screens narrower than 1024 pixels
                                         // use 450, all others 720.
                                         if (Screen.width < 1024)
                                                {
                                                 UIRootObject.manualHeight =  450;
                                                } else
                                               {
                                              		    UIRootObject.manualHeight =  720;
                                               }

						}
						else{
										Debug.LogError("error no UIRoot!");
						}
        UIroot.layer = layer;
        // Layer 9 gives mask 512, and the GUI camera renders only this bit.
        int mask = 1 << layer;
		float lastCameraDepth_ = -1;
		bool enableClearFlags_ = true;
		bool enableAudioListener_ = true;
		Camera[] existing = Resources.FindObjectsOfTypeAll( typeof (Camera)) as Camera[];
		foreach ( Camera cam in existing) {
			
			//this part find the max depth value from the camera in the scene			
			if (!cam.gameObject.active) {
						continue ; 
				}
			// Editor preview and scene-view cameras are skipped by name so they affect neither
			// depth nor masks.
			if(cam.name == "Preview Camera"){
                       	 continue;

             }
             if(cam.name == "SceneCamera"){
                          continue;
                                   
             }

			lastCameraDepth_ = Mathf.Max( lastCameraDepth_, cam.depth );

			// Removes the UI layer from each other active camera so the UI is drawn only once,
			// unless that camera's mask is exactly this layer.
			if (layer != 0 && cam.cullingMask != mask){
				cam.cullingMask &= ~mask;
			}

			// Can only have one camera clearing the screen, and that should be first to render.
			if (cam.enabled && cam.gameObject.active) enableClearFlags_ = false ;
			
			// Can only have one audio listener
			if (cam.GetComponent<AudioListener>() != null) enableAudioListener_ = false ;
		}
		
		
		Camera guiCameraObject = NGUITools.AddChild<Camera>(UIroot);
		
		// Renders after all the others: cameras at depths -1 and 0 give 1.
		guiCameraObject.depth = lastCameraDepth_ + 1 ;
		guiCameraObject.backgroundColor = Color.grey ;
		guiCameraObject.cullingMask = mask;
		guiCameraObject.orthographicSize = 1.0f ;
		guiCameraObject.orthographic = true ;
		guiCameraObject.nearClipPlane = -2.0f ;
		guiCameraObject.farClipPlane = 2.0f;
		// When an enabled camera already exists, the GUI camera clears depth only, so the scene
		// shows through behind the UI.
		if (existing.Length > 0 )	guiCameraObject.clearFlags = enableClearFlags_ ? CameraClearFlags.Skybox : CameraClearFlags.Depth;
		if (enableAudioListener_) guiCameraObject.gameObject.AddComponent<AudioListener>() ;
		
		guiCameraObject.gameObject.AddComponent<UICamera>();
	
		UIAnchor uiAnchor = NGUITools.AddChild<UIAnchor>(guiCameraObject.gameObject);
		uiAnchor.uiCamera = guiCameraObject ;
		
		UIPanel uiMainPanel = NGUITools.AddChild<UIPanel> (uiAnchor.gameObject);  
		goUiAnchor = uiMainPanel.transform.gameObject;

        
				

	}

	
	
}
