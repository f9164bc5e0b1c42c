using UnityEngine;

public class AI_Armor : AI_Item
{
    public int armorBoost = 3;

    // Use this for initialization
    private static string sLangText = string.Empty;
    protected override void Start()
    {
        // The localized message is fetched once and shared by every armour pickup.
        if (sLangText == string.Empty) sLangText = Language.Get("armorfound");
        base.Start();
    }

    public override void Pick(Collider _other)
    {
        // On gagne la vie uniquement si la vie n'est pas au max
        LANROREX_HeroLifeHandler lifehandler = _other.GetComponent<LANROREX_HeroLifeHandler>();
        // At full life the pickup is neither used nor announced, so it stays in place.
        if (!lifehandler.isFullLife())
        {
            lifehandler.GainLife(armorBoost);
            LANROREX_StaticFunctions.GetVariableStore().scrptGame.getGame().ShowMessage(sLangText, false, null);
            base.Pick(_other);
        }
    }
}
