#pragma warning disable 11001

using UnityEngine;

/// <summary>
/// What every level holds: the game and its screens, input, camera, the player, the pool and the services.
/// </summary>
public static partial class LANROREX_SceneSetup
{
	static void Level(string _sSceneName) { }
}
