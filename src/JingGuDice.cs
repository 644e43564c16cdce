/*
 * Uses its own fly and hit resource names, and CreateBuff supplies a JingGuBuff with single
 * exclusion and this dice as the source.
 */
using UnityEngine;

public class JingGuDice : DiceUnitBase
{
    protected override void BulletInit(ref string flyPath, ref string hitPath, ref ISelectMonster selectMonster, ref System.Type bulletType, ref string bulletPath)
    {
        flyPath = "禁锢";
        hitPath = "禁锢";    
    }
    protected override BuffMonsterBase CreateBuff()
    {
        return new JingGuBuff(EBuffExclusionType.single,this);
    }
}
