/*
 * Pre-creates inactive copies of each prefab in tObjects and hands them out by type index, keeping
 * an available list and an in-use list for each type. eObjectInPool values are cast to those
 * indices, so the inspector order of tObjects must match the enum order. GetObject moves the first
 * available copy to the in-use list, and FreeObject moves it back using the type stored on the
 * copy. CreatePool runs in Awake, before other scripts' Start.
 */
#pragma warning disable 11001

using UnityEngine;
using System.Collections.Generic;

public class LANROREX_PoolManager : MonoBehaviour
{
	public enum eObjectInPool{
		RIFLETRIBULLETLASER,
		GUNBULLETGREENLASER,
		ARMOR,
		BULLETFIRE,
		GUNBULLETFIRE,
		BULLETLASER,
		TURRET1,
		BULLETLASERIMMEDIATE,
		BULLETCHEVROTINE,
		BULLETGRIFF,
		GUNTRIBULLETLASER,
		BULLETLIGHTNING,
		BULLETGREENLASER,
		RIFLEBULLETFIRE,
		TROOPGUNBULLETFIRE,
		TROOPGUNBULLETGREENLASER,
		TROOPGUNTRIBULLETLASER,
		TROOPGUNBULLETLIGHTNING,
		GUNBULLETLIGHTNING,
		RIFLEBULLETGREENLASER,
		RIFLEBULLETLIGHTNING,
		RIFLECHEVROTINE,
		GUNBULLETGRIFF,
		RIFLEBULLETGRIFF,
		TROOPGUNBULLETGRIFF,
		TROOPRIFLEBULLETFIRE,
		TROOPRIFLEBULLETGREENLASER,
		TROOPRIFLEBULLETGRIFF,
		TROOPRIFLEBULLETLIGHTNING,
		TROOPRIFLECHEVROTINE,
		TROOPRIFLETRIBULLETLASER,
		SULFATEUSE,
		IABIG,
		BULLETFIREBIG,
		BULLETGREELASERBIG,
		BULLETROCKET,
		BULLETGRENADE,
		RIFLEGRENADE,
		RIFLEROCKETLAUNCHER,
		BULLETROCKETSMALL,
		BULLETROCKETNOTARGET}
	;
	public AI_GameElement[] tObjects;				// contains all types of objects that you have to instantiate
	/// <summary>
	/// Parallel to tObjects: entry i is how many copies of tObjects[i] to create, so it must be at
	/// least as long as tObjects.
	/// </summary>
	public int[] tiNbObjectInPool;					// contains each type of object number have to be instantiate
	
	private List<List<AI_GameElement>> lAllListsAvailableObjects;		//contains all objects available
	private List<List<AI_GameElement>> lAllListsUnAvailableObjects;		//contains all objects not available (if 'setActive(false)' doesn't work)


	
	// Use this for initialization
	private void Awake () 
	{
		CreatePool();
	}
		
	public void CreatePool()
	{		
		lAllListsAvailableObjects = new List<List<AI_GameElement>>();
		lAllListsUnAvailableObjects = new List<List<AI_GameElement>>();
		int iLength = tObjects.Length;
		List<AI_GameElement> tempListAvailable = null;
		List<AI_GameElement> tempListUnavailable = null;
		for(int i = 0; i < iLength; i++)
		{
			tempListAvailable = new List<AI_GameElement>();
			tempListUnavailable = new List<AI_GameElement>();
			FillArrayList(tempListAvailable, tempListUnavailable, tiNbObjectInPool[i], tObjects[i], i);
		}
	}
	
	private void FillArrayList(List<AI_GameElement> _lListToFill, List<AI_GameElement> _lListUnvailable, int _iNbObj, AI_GameElement _goObjToInstantiate, int _iType)
	{
		FillAvailableList(_lListToFill,_iNbObj,_goObjToInstantiate,_iType);
		
		lAllListsAvailableObjects.Add(_lListToFill);
		// Both outer lists are appended in loop order, so outer index i refers to tObjects[i].
		lAllListsUnAvailableObjects.Add(_lListUnvailable);
	}
	
	private void FillAvailableList(List<AI_GameElement> _lListToFill, int _iNbObj, AI_GameElement _goObjToInstantiate, int _iType)
	{
		AI_GameElement gameElementTemp = null;
		for(int j = 0; j < _iNbObj; j++)
		{
			gameElementTemp = Instantiate(_goObjToInstantiate) as AI_GameElement;
			// The type index is stored on each copy so FreeObject can find its lists.
			gameElementTemp.type = _iType;
			gameElementTemp.spawnedByPoolManager = true;
			gameElementTemp.gameObject.SetActiveRecursively(false);
			_lListToFill.Add(gameElementTemp);
		}
	}
	
	private AI_GameElement GetObject(List<AI_GameElement> _ListAvailable, List<AI_GameElement> _ListUnAvailable)
	{
		AI_GameElement newObj= _ListAvailable[0];
		_ListAvailable.Remove(newObj);
		_ListUnAvailable.Add(newObj);
		return newObj;
	}
	
	// Call this function if you want to get an object
	public AI_GameElement GetObject(eObjectInPool _eType)
	{
		int iType = (int)_eType;
		if(lAllListsAvailableObjects[iType].Count == 0)
		{
			// An empty pool grows by a quarter of its configured size, at least one: size 10 adds
			// 10/4 = 2, and size 3 gives 0, clamped up to 1.
			FillAvailableList(lAllListsAvailableObjects[iType], Mathf.Clamp(tiNbObjectInPool[iType]/4,1,tiNbObjectInPool[iType]),tObjects[iType],iType);
		}
		AI_GameElement newObj= lAllListsAvailableObjects[iType][0];
		lAllListsAvailableObjects[iType].Remove(newObj);
		lAllListsUnAvailableObjects[iType].Add(newObj);
		return newObj;
		
	}
	
	
	// Call this function if you want to get an object
	public AI_GameElement GetObject(int _iType)
	{
		// Unlike the enum overload this does not refill, so it throws when no copy of the type is
		// available.
		AI_GameElement newObj= lAllListsAvailableObjects[_iType][0];
		lAllListsAvailableObjects[_iType].Remove(newObj);
		lAllListsUnAvailableObjects[_iType].Add(newObj);
		return newObj;
	}
	
	
	
	// Call this function if you want to free an object
	public void FreeObject(AI_GameElement _goObj)
	{
		// Only list membership changes; activating or deactivating the object is left to the
		// caller.
		lAllListsAvailableObjects[_goObj.type].Add(_goObj);
		lAllListsUnAvailableObjects[_goObj.type].Remove(_goObj);
	}
}
