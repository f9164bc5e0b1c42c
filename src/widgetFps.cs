/*
 * Shows the last frame's rate, rounded up, in the UILabel on the same object; a 0.016 s frame
 * gives 62.5 and reads "fps: 63".
 */
using UnityEngine;

public class widgetFps: MonoBehaviour
{
    private float fFps;
    private UILabel uiLblFps;

    private void Start ()
    {
        uiLblFps = GetComponent<UILabel>();
    } 
	private void Update ()
    {
        fFps = 1f / Time.deltaTime;

        fFps = Mathf.Ceil(fFps);

        uiLblFps.text = "fps: "+fFps+"";
    }
}
