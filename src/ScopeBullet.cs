/*
 * Reflecting bullet whose monster hits also splash nearby monsters.
 */
using UnityEngine;

/// <summary>
/// 第六个范围伤害子弹
/// </summary>
public class ScopeBullet : ReflectBullet
{
    /// <summary>
    /// 攻击范围
    /// </summary>
    public float scope = 1.14f;
    
    
    protected override void ATKTargetMonster(MonsterBase monster)
    {
        
        // The direct target takes fully calculated damage. Every other monster that
        // GetScopeMonster returns within scope takes skill[0] truncated to int, with no crit or
        // kill roll and a null HarmInof.
        var collections = monster.MonsterCTRL.GetScopeMonster(monster, scope);
        HarmInof hurt = stats.FinalDamageCalculation(monster);
        monster.CutDownHP(hurt.atk,hurt);
        foreach (var e in collections)
        {
            if (e == monster)
            {
                continue;
            }

            e.CutDownHP((int)stats.skill[0],null);
        }
    }
}
