#pragma warning disable 11001

using UnityEngine;

/// <summary>
/// The logos, main menu, licence and loader scenes, and the GUI views (prefabs) the GUI_ screens instantiate.
/// </summary>
public static partial class LANROREX_SceneSetup
{
	static void Logos() { }
	static void MainMenu() { }
	static void LicenceKey() { }
	static void Loader() { }
}
