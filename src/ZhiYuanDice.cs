/*
 * Dice unit firing ZeroReflectBullet that, after a merge, creates a random equipped dice on a
 * random free slot. The new dice has a random grade of at least 1 and below its own grade. For
 * same-ID merges, only the pressed side spawns.
 */
using UnityEngine;

/// <summary>
/// 合并时，生产随机排序的骰子 槽位满时无生产
///  支援系 合并时，等级随机
/// </summary>
public class ZhiYuanDice : DiceUnitBase
{
    protected override void BulletInit(ref string flyPath, ref string hitPath, ref ISelectMonster selectMonster,
        ref System.Type bulletType, ref string bulletPath)
    {
        bulletType = typeof(ZeroReflectBullet);
    }

    protected override void Mergeed(DiceUnitBase other, bool press)
    {
        if (other.ID == ID)
        {
            if (press)
            {
                // Random.Range on ints excludes the maximum: grade 3 gives 1 or 2, and grade 1
                // gives Range(1, 1), which returns 1.
                var ren = UnityEngine.Random.Range(1, Property.grade);
                PlayerCTRL.CreateRandomPosDiceUnit(ren);
            }
        }
        else
        {
            var ren = UnityEngine.Random.Range(1, Property.grade);
            PlayerCTRL.CreateRandomPosDiceUnit(ren);
        }
    }
}
