/*
 * Sets matSkyBox as the scene skybox once, at start.
 */
using UnityEngine;

public class GUI_SkyBox: MonoBehaviour
{
	public Material matSkyBox;
	
    private void Start ()
    {
        RenderSettings.skybox = matSkyBox;
	}
	
    private void Update ()
    {
	}

}
