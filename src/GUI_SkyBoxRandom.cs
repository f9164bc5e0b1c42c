/*
 * Picks the scene skybox at start from matSkyBoxList, choosing at random among several; with
 * integer bounds Random.Range excludes nb, and an empty list leaves the skybox unchanged.
 */
using UnityEngine;

public class GUI_SkyBoxRandom: MonoBehaviour
{
	public Material[] matSkyBoxList;

    private void Start ()
    {
		int nb = matSkyBoxList.Length;
		
		if (nb == 1)
		{
			RenderSettings.skybox = matSkyBoxList[0];
		}
		else if (nb > 1)
		{
			int rnd = Mathf.FloorToInt(Random.Range(0, nb));
			RenderSettings.skybox = matSkyBoxList[rnd];
		}
	}
	
    private void Update ()
    {
	}
}
