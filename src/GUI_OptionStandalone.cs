/*
 * Options screen variant whose overrides either do nothing or call straight through to GUI_Option.
 */
using UnityEngine;

public class GUI_OptionStandalone: GUI_Option
{
	
    private void Start ()
    {
    }
	
    private void Update ()
    {
    }

    // overrided
    public override void OnOpenOption()
    {
		
    }
    public override void OnBtnClose()
	{
		base.OnBtnClose();	
	}


}
