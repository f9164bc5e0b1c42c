using UnityEngine;
using System.Collections;

public class LANROREX_LevelLoader : MonoBehaviour
{
	void Start ()
    {
        // The game screens leave timeScale at 0 while a panel is up. WaitForSeconds counts scaled
        // time, so without this reset the delay would never end.
        Time.timeScale = 1;

        // add a small delay to let the camera fade end behind
        StartCoroutine("DelayLoad");
	}


    IEnumerator DelayLoad()
    {
        yield return new WaitForSeconds(1f);

        // The scene name is whatever the previous screen stored under "LevelToLoad".
        Application.LoadLevelAsync(PlayerPrefs.GetString("LevelToLoad"));

    }



}
