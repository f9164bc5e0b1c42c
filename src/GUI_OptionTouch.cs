/*
 * Touch variant of the options screen; its overrides either do nothing or pass straight through to
 * GUI_Option.
 */
using UnityEngine;

public class GUI_OptionTouch: GUI_Option
{
	
    private void Start ()
    {
    }
	
    private void Update ()
    {
    }

    // methode héritée de GUI_Option
    public override void OnOpenOption()
    {
		
    }
    public override void OnBtnClose()
	{
		base.OnBtnClose();	
	}

	
}
