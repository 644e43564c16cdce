/*
 * Chain-lightning bullet whose reach grows with the dice grade. It hits the target with full
 * damage, sorts attackable monsters by distance from it, and gives the nearest grade monsters a
 * flat skill[0] each with a shock frame. Shock lines link consecutive ones, and monsterBases
 * records the target plus every chained monster. With grade 3 and five monsters, three are hit and
 * two lines drawn.
 */
using System.Collections.Generic;
using UnityEngine;

public class DianJiBullet : ReflectBullet
{
    private MonsterBase tempMonster;
    /// <summary>
    /// Cleared at each hit and on pool creation, so it only holds the monsters from the latest hit.
    /// </summary>
    private List<MonsterBase> monsterBases = new List<MonsterBase>();

    protected override void ATKTargetMonster(MonsterBase TargetMonster)
    {
        tempMonster = TargetMonster;
        monsterBases.Clear();
        monsterBases.Add(TargetMonster);
        //计算伤害值
        HarmInof atk = stats.FinalDamageCalculation(TargetMonster);
        TargetMonster.CutDownHP(atk.atk, atk);

        //遍历怪物  按等级获取距离最近的怪物
        List<MonsterBase> ms = new List<MonsterBase>(m_DiceUnit.PlayerCTRL.GetCanAttackMonster());

        ms.Sort(Sort);
        
        // grade sets the count; the Count bound covers a grade larger than the number of monsters
        // present.
        for (int i = 0; i < m_DiceUnit.Property.grade && i < ms.Count; i++)
        {
            monsterBases.Add(ms[i]);
            ms[i].CutDownHP((int)stats.skill[0]);
            //电击框
            var Dianji = GameObject.Instantiate(Resources.Load<SpecialEffectsCtrl>("子弹/生成物/电击框"));
            Dianji.SetTarget(ms[i].transform);
            Dianji.DeferDestroy(0.5f);
        }

        // One line fewer than chained monsters. Grade 1 draws none, and fewer than two monsters
        // also draws none.
        for (int i = 0; i < m_DiceUnit.Property.grade - 1 && i < ms.Count - 1; i++)
        {
            var Dianji = GameObject.Instantiate(Resources.Load<DianJiXian>("子弹/生成物/电击线"));
            Dianji.SetPos(ms[i].transform, ms[i + 1].transform);
            GameObject.Destroy(Dianji.gameObject, 0.5f);
        }
    }

    /// <summary>
    /// Nearest-first comparison by squared distance to tempMonster, which must be set before
    /// sorting.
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

    /// <summary>
    /// Drops chained monsters from a previous use of this pooled bullet.
    /// </summary>
    public override void OnCreate()
    {
        base.OnCreate();
        monsterBases.Clear();
    }
}
