/*
 * A healer monster that, every two seconds, gives an AddHPBuff to each monster within range 2
 * whose HP is below its initial HP. The buff uses single exclusion, so a monster that already
 * carries one does not get a second. It heals half of the target's initial HP over 20 ticks spaced
 * 0.1 seconds apart.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 治疗怪
/// </summary>
public class MonsterAddHP : MonsterOrdinary
{
    public override void Init(int hp, float speed, MonsterCTRL monsterCTRL, MonsterWay monsterWay, int spValue)
    {
        base.Init(hp, speed, monsterCTRL, monsterWay, spValue);
        StartCoroutine(AddHP());
    }

    /// <summary>
    /// 加血流程
    /// </summary>
    /// <returns></returns>
    IEnumerator AddHP()
    {
        while (true)
        {
            yield return new WaitForSeconds(2f);

            List<MonsterBase> monsters = MonsterCTRL.GetScopeMonster(this,2f);

            for (int i = 0; i < monsters.Count; i++)
            {
                if (monsters[i].HP<monsters[i].InitHP)
                {
                    // With single, AddBuff drops this buff if the target already holds one with
                    // the same ToString, so heals do not stack.
                    AddHPBuff buffc = new AddHPBuff(EBuffExclusionType.single, null);
                    monsters[i].AddBuff(buffc);
                }
            }
        }
    }

    class AddHPBuff : TimeBuffMonsterBase
    {
        public AddHPBuff(EBuffExclusionType buffType, DiceUnitBase dice) : base(buffType, dice)
        {
        }

        public override void Start(MonsterBase monsterBase)
        {
            base.Start(monsterBase);

            buffObject = Instantiate(Resources.Load<GameObject>("怪物/特效/加血"));
            buffObject.transform.SetParent(monsterBase.transform,false);
            buffObject.transform.localPosition = Vector3.zero;
        }

        protected override void SetTimeTool(out TimeTool.LoopType loopType, out float loopTime, ref int loopNum)
        {
            loopType = TimeTool.LoopType.NumLoop;
            loopTime = 0.1f;
            loopNum = 20;
        }

        protected override void BuffExecute()
        {
            // Each tick heals InitHP / 40, truncated; for example, InitHP 100 gives 2 per tick
            // (2.5 truncated), 40 over all 20 ticks. The clamp keeps HP between 0 and InitHP, and
            // each HP assignment refreshes the label.
            float heal = monsterBase.InitHP / 20f/2;

            monsterBase.HP += (int)heal; 

            monsterBase.HP = Mathf.Clamp(monsterBase.HP,0, monsterBase.InitHP);
        }
    }

}
