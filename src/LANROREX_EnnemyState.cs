/*
 * Integer codes for enemy behaviour states, ENTERSCENE 0 through FIRE 6; nothing else is declared.
 */
using UnityEngine;

public class LANROREX_EnnemyState : MonoBehaviour {

	public const int ENTERSCENE = 0;
	public const int PATROL = 1;
	public const int STOP = 2;
	public const int SPOTTED = 3;
	public const int PURSUIT = 4;
	public const int FORSAKE = 5;
	public const int FIRE = 6 ;


}
