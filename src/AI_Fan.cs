using UnityEngine;

/// <summary>
/// Object that frees itself two seconds after Start, or after Reset once handed out of the pool again.
/// </summary>
public class AI_Fan : AI_GameElement
{
    //############################## UNITY METHODS ################################
    private float fTimer;

    private void Start()
    {
        fTimer = 0.0f;
    }

    private void Update()
    {
        fTimer += Time.deltaTime;

        if (fTimer > 2)
            CallBeforeDestroy();
    }

    // A pooled fan handed out again (TWEAK_Spawner resets what it spawns) starts its two seconds anew.
    public override void Reset()
    {
        fTimer = 0.0f;
    }

    public void PlayFan()
    {
        animation.Play();
    }
}
