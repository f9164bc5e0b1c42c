using UnityEngine;

/// <summary>
/// Object that frees itself two seconds after Start.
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
        // The timer never resets, so a pooled fan reused later is freed on its first update.
        fTimer += Time.deltaTime;

        if (fTimer > 2)
            CallBeforeDestroy();
    }

    public void PlayFan()
    {
        animation.Play();
    }
}
