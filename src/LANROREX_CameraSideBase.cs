/*
 * Moves a side-view camera in FixedUpdate to a smoothed copy of the target's position plus an
 * offset, which itself eases toward the value given to setOffset or resetOffset.
 */
using UnityEngine;

public class LANROREX_CameraSideBase : MonoBehaviour
{
public GameObject _target ;
 
public Vector3 _offsetDefault ;
 
private Vector3 _offsetCurrent ;
private Vector3 _offsetTarget ;
 
private Vector3 _translate;

void Start()
{
_offsetCurrent = _offsetDefault ;
_offsetTarget = _offsetDefault ;
transform.position = (_target.transform.position + _offsetCurrent) ;
_translate = Vector3.zero;
}
 
 
void FixedUpdate()
{
_translate.x = weightedAverage(_translate.x, _target.transform.position.x,8) ;
_translate.y = weightedAverage(_translate.y, _target.transform.position.y, 20) ;
_translate.z = weightedAverage(_translate.z, _target.transform.position.z, 8) ;
 
_offsetCurrent.x = weightedAverage(_offsetCurrent.x, _offsetTarget.x, 20);
_offsetCurrent.y = weightedAverage(_offsetCurrent.y, _offsetTarget.y, 20);
_offsetCurrent.z = weightedAverage(_offsetCurrent.z, _offsetTarget.z, 20);

transform.position = (_translate + _offsetCurrent);


}
 

public void resetOffset()
{
_offsetTarget = _offsetDefault ;
}
 
public void setOffset(Vector3 offset)
{
_offsetTarget = offset ;
}
 
 
float weightedAverage(float src_, float dst_, float weight)
{
// Moves src 1/weight of the way to dst. For example, src 0, dst 8, weight 8 gives 1; y uses weight
// 20 and so follows more slowly than x and z.
return (src_ * (weight-1) + dst_)/weight ;
}
}
