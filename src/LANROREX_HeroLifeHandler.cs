/*
 * Extends the biped life handler so that the starting life count and every later change are passed
 * to the LANROREX_ArmorManager on the same object.
 */
using UnityEngine;

public class LANROREX_HeroLifeHandler : LANROREX_BipedLifeHandler
{
    LANROREX_ArmorManager scrptArmorManager;

    void Start()
    {
        Init();
    }

    protected override void Init()
    {
        base.Init();
        scrptArmorManager = GetComponent<LANROREX_ArmorManager>();
        // The armor manager is looked up here, so a life change before Init would hit a null
        // reference.
        scrptArmorManager.UpdateArmor(iRemainingLifes);
    }

    public override void LoseLife(int _lifes)
    {
        base.LoseLife(_lifes);
        scrptArmorManager.UpdateArmor(iRemainingLifes);
    }

    public override void GainLife(int _lifes)
    {
        base.GainLife(_lifes);
        scrptArmorManager.UpdateArmor(iRemainingLifes);
    }

    public override void ResetLife()
    {
        base.ResetLife();
        scrptArmorManager.UpdateArmor(iRemainingLifes);
    }
}
