/*
 * Every skill[1] seconds, shows a short snow effect and gives every attackable monster a Speed
 * buff of minus baseSpeed × (skill[0] + GetGunValue(0)), lasting skill[1] seconds. A monster that
 * already holds 10 or more Speed buffs gets no new one. StartDiceBuff starts the loop and
 * StopDiceBuff stops it.
 */
using System.Collections;
using UnityEngine;

public class JiHanDice : DiceUnitBase
{
    Coroutine coroutine;
    protected override void BulletInit(ref string flyPath, ref string hitPath, ref ISelectMonster selectMonster, ref System.Type bulletType, ref string bulletPath)
    {
        bulletType = typeof(ZeroReflectBullet);
        flyPath = "极寒";
        hitPath = "极寒";
    }
    public override void StartDiceBuff()
    {
        base.StartDiceBuff();
        coroutine = StartCoroutine(Buff());
    }

    private IEnumerator Buff()
    {
        while (true)
        {
            yield return new WaitForSeconds(Property.skill[1]);
            var SnowRoot = Instantiate(Resources.Load<Transform>("骰子/Buff效果/半屏雪花"));
            // The snow is parented two levels above the dice, placed at local y 15, and destroyed
            // after 2 seconds.
            SnowRoot.SetParent(transform.parent.parent, false);
            SnowRoot.localPosition = new Vector3(0, 15, 0);
            Destroy(SnowRoot.gameObject, 2);
            foreach (var a in PlayerCTRL.GetCanAttackMonster())
            {
                // For example, baseSpeed 2, skill[0] 0.3 and GetGunValue(0) 0.1 give -0.8.
                var buff = new ValueBuffInfo(EValueType.Speed
                                , -a.baseSpeed * (Property.skill[0] + Property.GetGunValue(0))
                                , Property.skill[1]
                                , this, EBuffExclusionType.coexist
                                , "子弹/生成物/冰骰子buff_img", null);
                int num = 0;
                // Counts Speed entries from any source, not only the ones this dice added.
                foreach (var buf in a.ValueBuff.buffList)
                {
                    if (buf.valueType == EValueType.Speed)
                    {
                        num++;
                    }
                }
                if (num < 10)
                {
                    a.AddValueBuff(buff);
                }
            }
        }
    }
    public override void StopDiceBuff()
    {
        base.StopDiceBuff();
        StopCoroutine(coroutine);
    }
}
