using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

public class MonsterShield : MonsterOrdinary
{
    public override void Init(int hp, float speed, MonsterCTRL monsterCTRL, MonsterWay monsterWay, int spValue)
    {
        base.Init(hp, speed, monsterCTRL, monsterWay, spValue);
        // Started on every spawn. The loop only ends when the coroutine stops along with the
        // object.
        StartCoroutine(AddShield());
    }

    private class Shield : ValueBuffInfo.SpecialBuff
    {
        private int num = 5;
        public float ValueChange(float value, float basicsValue, ValueBuffInfo present)
        {
            // The result is the damage taken (see ValueBuffCtrl). Counts calls down from 5: hits are
            // taken whole; on the fifth only the base damage is taken, the buff model plays "out", and
            // present.time is set one second ahead.
            num--;
            if (num == 0)
            {
                present.buffMod.GetComponent<SkeletonAnimation>().AnimationState.SetAnimation(0, "out", false);
                present.time = Time.time + 1f;
                return value - basicsValue;
            }

            return 0;
        }
    }

    public IEnumerator AddShield()
    {
        while (true)
        {
            // The first pass runs immediately and then repeats every 10 s. It covers monsters
            // within 2 units, not this one.
            var list = MonsterCTRL.GetScopeMonster(this, 2f);
            foreach (var monsterBase in list)
            {
                // A new Shield is made for each monster on each pass, so each keeps its own count
                // of 5.
                var shield = new Shield();
                ValueBuffInfo buffInfo = new ValueBuffInfo(EValueType.BuckleBlood,0,-1, this, EBuffExclusionType.single,"怪物/特效/护盾",shield);
                monsterBase.AddValueBuff(buffInfo);
            }
            yield return new WaitForSeconds(10);
        }
    }
}
