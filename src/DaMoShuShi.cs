/*
 * A boss that walks its path and, every nine seconds, destroys each of the player's dice units and
 * asks the player to create a new unit of the same grade in its place, showing its effect object
 * for one second. Init starts two independent coroutines: BossMove runs until the boss reaches the
 * end of its path, and Buff repeats forever until the boss object is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DaMoShuShi : MonsterBossBase
{
    GameObject teXiao;
    public override void Init(int hp, float speed, MonsterCTRL monsterCTRL, MonsterWay monsterWay, int sp)
    {
        base.Init(hp, speed, monsterCTRL, monsterWay, sp);

        PathProgress = 0;

        StartCoroutine(BossMove());
        StartCoroutine(Buff());

        teXiao = transform.Find("特效").gameObject;
    }

    protected IEnumerator Buff()
    {
        while (true)
        {
            yield return new WaitForSeconds(9);
            Skill();
            teXiao.SetActive(true);

            yield return new WaitForSeconds(1);
            teXiao.SetActive(false);
        }
    }

    void Skill()
    {
        PlayerCTRL playerCTRL = m_MonsterCTRL.Player;
        // Iterates over a copy of the list, so units created inside the loop are not handled again
        // in this pass.
        List<DiceUnitBase> diceUnitBases = new List<DiceUnitBase>(playerCTRL.AllDiceUnit);

        foreach (var diceUnitBase in diceUnitBases)
        {
            diceUnitBase.DestroySelf();
            playerCTRL.CreateTargetPosDiceUnit(diceUnitBase.Property.grade, diceUnitBase);
        }
    }

    protected IEnumerator BossMove()
    {
        while (true)
        {
            PathProgress += Time.deltaTime * FinalSpeed;

            transform.localPosition = m_MonsterWay.GetPos(PathProgress);

            // Once progress reaches 1, OnArrivePoint handles the arrival and the coroutine ends;
            // on the last frame progress may go slightly past 1.
            if (PathProgress >= 1)
            {
                OnArrivePoint();
                yield break;
            }

            yield return null;
        }
    }

}
