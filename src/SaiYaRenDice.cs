/*
 * After skill[0] seconds, switches every skill[1] seconds between an attack-speed buff of -10 and
 * a crit buff of 1 on its own ValueBuff list. The crit buff has an effect that is always shown.
 * Each switch adds one buff and removes the other. StartDiceBuff and StopDiceBuff start and stop
 * the coroutine by its method name.
 */
using System.Collections;
using UnityEngine;

public class SaiYaRenDice : DiceUnitBase
{
    ValueBuffInfo speedBuff;
    ValueBuffInfo critBuff;
    protected override void BulletInit(ref string flyName, ref string hitName, ref ISelectMonster selectMonster, ref System.Type bulletType,ref string bulletPath)
    {
        flyName = "赛亚人";
        hitName = "赛亚人";
    }
    public override void StartDiceBuff()
    {
        // Starting by name is what allows the name-based StopCoroutine in StopDiceBuff to stop
        // this coroutine.
        StartCoroutine("buff");
    }

    private IEnumerator buff()
    {
        // Both buffs are created on the first run only and reused after a restart, so add and
        // remove always act on the same objects.
        if (speedBuff == null)
        {
            speedBuff = new ValueBuffInfo(EValueType.ATKSpeed
                    , -10
                    , -1
                    , this, EBuffExclusionType.replace);
            critBuff = new ValueBuffInfo(EValueType.Crit
                , 1
                , -1
                , this, EBuffExclusionType.replace, "骰子/Buff效果/赛亚人"
                , null);
            critBuff.showType = EBuffShowType.perpetual;
        }


        yield return new WaitForSeconds(Property.skill[0]);
        int t = 0;
        while (true)
        {
            // Even steps (t = 0, 2, …) apply the speed buff and drop crit, and odd steps do the
            // reverse, so the speed buff comes first.
            if (t % 2 == 0)
            {
                Property.ValueBuff.AddValueBuff(speedBuff);
                Property.ValueBuff.RemoveValueBuff(critBuff);
            }
            else
            {
                Property.ValueBuff.AddValueBuff(critBuff);
                Property.ValueBuff.RemoveValueBuff(speedBuff);
            }
            t++;
            yield return new WaitForSeconds(Property.skill[1]);
        }

    }

    public override void StopDiceBuff()
    {
        // Stopping leaves in place whichever buff was added last.
        StopCoroutine("buff");
    }


    /// <summary>
    /// Always returns 0.3; nothing uses it.
    /// </summary>
    class MaxAtkSpeed : ValueBuffInfo.SpecialBuff
    {
        public float ValueChange(float value, float basicsValue, ValueBuffInfo present)
        {
            return 0.3f;
        }
    }
}
