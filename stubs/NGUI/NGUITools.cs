// Stand-in for NGUI's NGUITools (the NGUI package is not here): the helpers the game calls.
using UnityEngine;

public static class NGUITools
{
	/// <summary>New child of parent, on its layer, at the parent's origin.</summary>
	public static GameObject AddChild(GameObject parent)
	{
		GameObject go = new GameObject();
		if (parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	/// <summary>New child named after T (without NGUI's "UI" prefix) carrying a T.</summary>
	public static T AddChild<T>(GameObject parent) where T : Component
	{
		GameObject go = AddChild(parent);
		string s = typeof(T).Name;
		go.name = s.StartsWith("UI") ? s.Substring(2) : s;
		return go.AddComponent<T>();
	}

	/// <summary>
	/// Activating also activates the children when none of them is active (NGUI's rule for
	/// hierarchies built before Unity 4); deactivating switches off the object only.
	/// </summary>
	public static void SetActive(GameObject go, bool state)
	{
		if (state) Activate(go.transform);
		else go.SetActive(false);
	}

	private static void Activate(Transform t)
	{
		t.gameObject.SetActive(true);
		for (int i = 0; i < t.childCount; i++)
			if (t.GetChild(i).gameObject.activeSelf) return;
		for (int i = 0; i < t.childCount; i++)
			Activate(t.GetChild(i));
	}
}
