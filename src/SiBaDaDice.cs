/*
 * Picks targets with AttackHPHightMonster instead of the default selector and uses its own fly
 * resource name. The bullet type stays as it was passed in.
 */
using System;
using UnityEngine;

public class SiBaDaDice : DiceUnitBase
{
    protected override void BulletInit(ref string flyName, ref string hitName, ref ISelectMonster selectMonster, ref System.Type bulletType,ref string bulletPath)
    {
        selectMonster = new AttackHPHightMonster();
        flyName = "斯巴达";
    }
}
