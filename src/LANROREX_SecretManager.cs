/*
 * Counts this object's direct children as the level's secrets and stores that total in the stat
 * manager.
 */
#pragma warning disable 11001

using UnityEngine;

public class LANROREX_SecretManager : MonoBehaviour
{

	//--------------------------------------------------------------------------
	void Start()
	{
		LANROREX_StaticFunctions.GetVariableStore().scrptStat.iTotalSecrets = transform.childCount;
	}
}
