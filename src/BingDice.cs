/*
 * Ice dice: it keeps the base bullet setup, changes both effect names, and gives bullets a speed
 * buff of minus skill[0] times the monster's base speed.
 */
using UnityEngine;

public class BingDice : DiceUnitBase
{
    protected override void BulletInit(ref string flyPath, ref string hitPath, ref ISelectMonster selectMonster, ref System.Type bulletType, ref string bulletPath)
    {
        base.BulletInit(ref flyPath, ref hitPath, ref selectMonster, ref bulletType, ref bulletPath);
        flyPath = "冰";
        hitPath = "冰";
    }

    protected override ValueBuffInfo CreateValueBuff(MonsterBase monster)
    {
        // With baseSpeed 2 and skill[0] 0.3, changeValue is -0.6.
        return new ValueBuffInfo(EValueType.Speed, -monster.baseSpeed * Property.skill[0], -1, this, EBuffExclusionType.single, "子弹/生成物/冰骰子buff_img", null);
    }
}
