/*
 * Scope bullet whose splash and hit effect depend on IsFanWei.
 */
using System.Collections.Generic;
using UnityEngine;


public class ShengGungBullet : ScopeBullet
{
    public bool IsFanWei;

    protected override void OnStrikeMonster(RaycastHit2D hint)
    {
        // Without IsFanWei the hit effect is skipped.
        if (IsFanWei)
        {
            base.OnStrikeMonster(hint);
        }
    }

    protected override void ATKTargetMonster(MonsterBase monster)
    {
        // Splash radius 2 with IsFanWei, none without.
        scope = IsFanWei ? 2 : 0;
        // With scope 0, GetScopeMonster returns an empty list, so only the main target is hit.
        List<MonsterBase> monsters = monster.MonsterCTRL.GetScopeMonster(monster, scope);
        //计算伤害值
        HarmInof atk = stats.FinalDamageCalculation(monster);
        monster.CutDownHP(atk.atk, atk);
        foreach (var item in monsters)
        {
            if (item != monster)
            {
                    // Each splashed monster takes skill[0] plus FinalATKSpeed, each truncated
                    // before adding.
                    item.CutDownHP((int) stats.skill[0] + (int) stats.FinalATKSpeed);

            }
        }
    }


}
