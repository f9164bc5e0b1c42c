/*
 * Animates a loading ellipsis on lblLoading. Update calls the current state delegate each frame.
 * Three states show one, two and three dots. Each hands off to an enter step once its counter
 * passes 0.25 s, and the enter step zeroes the counter and picks the next state, cycling from
 * three dots back to one.
 */
using UnityEngine;

public class GUI_LoadingDot : MonoBehaviour
{
    protected FState StateMethod;
	public UILabel lblLoading;

    private float fCounter;

	// Use this for initialization
	void Start ()
    {
        fCounter = 0;
        StateMethod = Load1;
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (StateMethod != null)
            StateMethod();
	}

    private void EnterLoad1()
    {
        fCounter = 0;
        StateMethod = Load1;
    }

    private void EnterLoad2()
    {
        fCounter = 0;
        StateMethod = Load2;
    }

    private void EnterLoad3()
    {
        fCounter = 0;
        StateMethod = Load3;
    }

    private void Load1()
    {
        fCounter += Time.deltaTime;
        lblLoading.text = ".";

        // The enter step uses a frame of its own, so each stage lasts a little over 0.25 s of
        // scaled time plus one frame.
        if (fCounter > 0.25f)
        {
            StateMethod = EnterLoad2;
        }
    }

    private void Load2()
    {
        fCounter += Time.deltaTime;
        lblLoading.text = "..";

        if (fCounter > 0.25f)
        {
            StateMethod = EnterLoad3;
        }
    }

    private void Load3()
    {
        fCounter += Time.deltaTime;
        lblLoading.text = "...";

        if (fCounter > 0.25f)
        {
            StateMethod = EnterLoad1;
        }
    }

    public delegate void FState();
}
