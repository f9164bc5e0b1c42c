using UnityEngine;

public class LANROREX_CamTrigger : MonoBehaviour {

    public Vector3 _camOffset;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
		
	/// <summary>
	/// Any collider entering applies this trigger's camera offset, and leaving resets it; the main
	/// camera must carry a LANROREX_CameraSideBase component.
	/// </summary>
	void OnTriggerEnter(Collider other) 
	{		
		Camera cam = Camera.main;
        LANROREX_CameraSideBase camBase = cam
            .GetComponent(
            "LANROREX_CameraSideBase") as
            LANROREX_CameraSideBase;
        camBase.setOffset(_camOffset);

    }
	
	void OnTriggerStay(Collider other) 
	{
	}

	void OnTriggerExit(Collider other) 
	{		
        Camera cam = Camera.main;
        LANROREX_CameraSideBase camBase = cam
            .GetComponent(
            "LANROREX_CameraSideBase") as
            LANROREX_CameraSideBase;	
        camBase.resetOffset();
    }

}
