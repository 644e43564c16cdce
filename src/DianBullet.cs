/*
 * Chain-lightning bullet. It hits the target for full damage, then sorts all attackable monsters
 * by distance from the target. The nearest three take a flat skill[0] each and get a shock frame;
 * consecutive pairs among them are joined by up to two shock lines. Effects are destroyed after
 * 0.5 seconds.
 */
using System.Collections.Generic;
using UnityEngine;

public class DianBullet : ReflectBullet
{
    private MonsterBase tempMonster;

    protected override void ATKTargetMonster(MonsterBase TargetMonster)
    {
        // Sort reads tempMonster because a Comparison delegate cannot take the target as an
        // argument.
        tempMonster = TargetMonster;
        HarmInof atk = stats.FinalDamageCalculation(TargetMonster);
        TargetMonster.CutDownHP(atk.atk, atk);

        //遍历怪物  获取距离最近的前三个怪物
        List<MonsterBase> ms = new List<MonsterBase>(m_DiceUnit.PlayerCTRL.GetCanAttackMonster());

        ms.Sort(Sort);

        // If the target is in the list, it sorts first at distance zero and takes the skill[0] hit
        // as well.
        for (int i = 0; i < 3 && i < ms.Count; i++)
        {
            ms[i].CutDownHP((int)stats.skill[0]);
            //电击框
            var Dianji = GameObject.Instantiate(Resources.Load<SpecialEffectsCtrl>("子弹/生成物/电击框"));
            Dianji.SetTarget(ms[i].transform);
            Dianji.DeferDestroy(0.5f);
        }

        // Joins ms[i] to ms[i+1]. The Count-1 bound stops the index from passing the list end;
        // with two monsters only one line is drawn.
        for (int i = 0; i < 2 && i < ms.Count - 1; i++)
        {
            var Dianji = GameObject.Instantiate(Resources.Load<DianJiXian>("子弹/生成物/电击线"));
            Dianji.SetPos(ms[i].transform, ms[i + 1].transform);
            GameObject.Destroy(Dianji.gameObject, 0.5f);
        }
    }

    /// <summary>
    /// Orders by squared distance to tempMonster, nearest first; equal distances return 0.
    /// </summary>
    private int Sort(MonsterBase x, MonsterBase y)
    {
        float sqrMagnitudeX = (x.transform.position - tempMonster.transform.position).sqrMagnitude;
        float sqrMagnitudeY = (y.transform.position - tempMonster.transform.position).sqrMagnitude;

        if (sqrMagnitudeX > sqrMagnitudeY)
        {
            return 1;
        }
        else
        {
            // equal distances (a monster with itself) compare equal, as List.Sort requires
            return sqrMagnitudeX < sqrMagnitudeY ? -1 : 0;
        }
    }
}
