using UnityEngine;

/// <summary>
/// Life handler for bipeds that also switches the AI_Biped to the DEAD state when life runs out.
/// </summary>
public class LANROREX_BipedLifeHandler : LANROREX_LifeHandler
{
    #region Private Variables
    // Script
    protected AI_Biped aiBiped;
    #endregion

    #region Events
    private void Awake()
    {
        Init();
    }
    #endregion

    #region Init
    protected override void Init()
    {
        base.Init();

        // Pour les mouvements si nÃ©cessaires
        aiBiped = GetComponent<AI_Biped>();
    }
    #endregion

    #region Public Functions
    /// <summary>
    /// Decremente la vie de l'etre vivant
    /// </summary>
    /// <param name="lifes"> Nombre de points de vie enlevÃ©s </param>
    public override void LoseLife(int _lifes)
    {
        base.LoseLife(_lifes);
    }

    /// <summary>
    /// Incremente la vie de l'etre vivant
    /// </summary>
    /// <param name="lifes"> Nombre de points de vie ajoutÃ©s </param>
    public override void GainLife(int _lifes)
    {
        base.GainLife(_lifes);
    }

    public override void Die()
    {
        base.Die();

        // An AI_Biped component is required on the same object.
        aiBiped.ChangeState(LANROREX_BipedState.DEAD);
    }

    #endregion

}
