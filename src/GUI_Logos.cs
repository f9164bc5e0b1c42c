/*
 * Plays a splash sequence on this renderer's material. Each LogoElement's texture fades in over
 * fFadeDuration, holds for its own fDuration, fades out, and then the next logo starts. After the
 * last logo, Enter either loads LevelMainMenu or stops, depending on bLoadMainMenu. The sequence
 * starts only when bIsLocalize is false or the current language equals elangueCode; otherwise
 * StateMethod stays null and Update does nothing.
 */
using UnityEngine;

[System.Serializable]
public class LogoElement
{
    public Texture txLogo;
    public float fDuration = 1;	
}

[RequireComponent(typeof(Renderer))]
public class GUI_Logos : MonoBehaviour 
{
	public LanguageCode elangueCode = LanguageCode.EN;
	public float fFadeDuration = 0.5f;
	public bool bLoadMainMenu = true;
	public bool bIsLocalize = false;
    protected FState StateMethod;
	private Color colMain;
	
	public LogoElement[] logoList;
	
	 private int iLogoIndex;
	private float fTimer;
	 private string sNextScene;
	
	// Use this for initialization
	void Start () 
	{	
		sNextScene = string.Empty;
		setupNextState();
		// The timers multiply deltaTime by timeScale, so the scale is set to 1 here and a 0.5 s
		// fade takes 0.5 s.
		Time.timeScale = 1;
		if (elangueCode == Language.CurrentLanguage() || !bIsLocalize)
		{
			iLogoIndex = 0;
			// The material gets a mid-grey tint with full alpha, and only the alpha changes
			// afterwards.
			colMain = new Color(0.5f, 0.5f, 0.5f, 1f);
			renderer.material.color = colMain;
			// With an empty list, the menu loads directly when bLoadMainMenu is set; otherwise
			// nothing runs.
			if (logoList.Length > 0)
				StateMethod = Enter;
			else if (bLoadMainMenu)
				StateMethod = ChangeState;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
        if (StateMethod != null)
            StateMethod();
	}
		
	private void Enter()
	{
		if (iLogoIndex < logoList.Length)
		{
			StateMethod = FadeIn;
            fTimer = 0;
			this.renderer.material.mainTexture = logoList[iLogoIndex].txLogo;
			if(bLoadMainMenu)
            {
                colMain.a = 0;
                this.renderer.material.color = colMain;
            }
            else
            {
                colMain.a = 1;
                this.renderer.material.color = colMain;
            }			
		}
		else
		{
            if (bLoadMainMenu)
                StateMethod = ChangeState;
            else
                StateMethod = null;
		}	
	}
	
	private void FadeIn()
	{
		if (fTimer >= fFadeDuration)
		{
			fTimer = 0;
			colMain.a = 1;
			this.renderer.material.color = colMain;
            StateMethod = Run;
		}
		else
		{
			fTimer += Time.deltaTime * Time.timeScale;
			// For example, with fFadeDuration 0.5, alpha is 0.4 after 0.2 s. A duration of 0 takes
			// the first branch at once, so this division never runs with zero.
			colMain.a = fTimer/fFadeDuration;
			this.renderer.material.color = colMain;
		}
	}
	
	private void Run()
	{
		// The hold time comes from each logo's own fDuration, which defaults to 1.
		if (fTimer >= logoList[iLogoIndex].fDuration)
		{
			fTimer = 0;
            StateMethod = FadeOut;
		}
		else
		{
			fTimer += Time.deltaTime * Time.timeScale;
		}
	}
	
	private void FadeOut()
	{
		if (fTimer >= fFadeDuration)
		{
			fTimer = 0;
			colMain.a = 0;
			this.renderer.material.color = colMain;
            StateMethod = Exit;
		}
		else
		{				
			fTimer += Time.deltaTime * Time.timeScale;
			colMain.a = 1 - fTimer/fFadeDuration;
			this.renderer.material.color = colMain;
		}
	}
	
	private void Exit()
	{
		// Moving to the next index sends Enter to its end branch once the index reaches
		// logoList.Length.
		iLogoIndex++;	
        StateMethod = Enter;
	}
	
	private void ChangeState()
	{
		Application.LoadLevel (sNextScene);		
	}
	
	private void setupNextState()
	{
        // This is the scene ChangeState loads once the sequence ends.
        sNextScene = "LevelMainMenu";
	}

    public delegate void FState();
}
