/*
 * Holds a direction payload (its parameterless constructor leaves the direction zero), a camera
 * that each Update takes the target's x and y plus 2 while keeping its own z, and an empty
 * handler.
 */
using UnityEngine;

public class LANROREX_EventArgs {
    public readonly Vector3 direction;
    public LANROREX_EventArgs(){}
    public LANROREX_EventArgs(Vector3 _direction) {
        direction = _direction; 
    }

}
public class LANROREX_FollowerCamera : MonoBehaviour {

 

    public GameObject target;
    private Transform targetTransform;

    void Awake(){
        targetTransform = target.transform;
    }

    void Update(){

        transform.position = new Vector3(targetTransform.position.x, targetTransform.position.y + 2, transform.position.z);

    }

}

public class LANROREX_GUIControllersHandler : MonoBehaviour {

    void Awake() {
        

    }
        
}
