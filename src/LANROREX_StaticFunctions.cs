/*
 * Shared helpers: a cached lookup of the variable store, a recursive child search by name, and a
 * scene reload through a loader scene.
 */
#pragma warning disable 11001

using UnityEngine;

public class LANROREX_StaticFunctions : MonoBehaviour
{
	private static LANROREX_VariableStore scrptVariableStore;
	
	public static LANROREX_VariableStore GetVariableStore()
	{
		// Unity's == treats a destroyed store as null, so it is searched again after a scene
		// change; failed searches are not cached.
		if(scrptVariableStore == null)
		{
			GameObject goVariableStore = GameObject.FindGameObjectWithTag("VariableStore");
			if(goVariableStore == null)
			{
				Debug.LogError("Aucun variable store dans la scene, ou tag manquant : VariableStore");
				return null;
			}
			
			scrptVariableStore = goVariableStore.GetComponent<LANROREX_VariableStore>();
			if(scrptVariableStore == null)
			{
				Debug.LogError("LANROREX_variableStore game object prÃ©sent mais ne contient pas le script");
			}
			return scrptVariableStore;
		}
		else
			return scrptVariableStore;
	}
	
	public static GameObject getChildByName(GameObject _goParent, string _strChildName)
	{
		Transform trGoParent = _goParent.transform;
		GameObject goFind = null;
		foreach (Transform child in trGoParent) {
			if (child.gameObject.name == _strChildName) {
				goFind = child.gameObject;
				return goFind;
			}
			// Once a match is found inside a child's subtree, deeper searches stop, but later
			// siblings are still compared by name and a matching one is returned instead.
			if (goFind == null) {
				goFind = getChildByName (child.gameObject, _strChildName);
			}
		}

		return goFind;
	}
	
	public static void ReloadCurrentScene()
	{
		Debug.Log("current scene name: "+ Application.loadedLevelName);
		PlayerPrefs.SetString("LevelToLoad", Application.loadedLevelName);
		Application.LoadLevel("levelLoader");
	}
	
}
