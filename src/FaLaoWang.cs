/*
 * A boss that places a black hole effect on its path and repeatedly stops to summon monsters. Two
 * seconds after spawning, and every six seconds after that, it halts and creates an HP-type
 * monster, then a Speed-type monster one second later, and resumes walking two seconds after the
 * second summon. Each summon's HP is a share of the boss's current HP. BossMove waits while IsMove
 * is false. The black hole is not a child of the boss, so OnDestroy removes it.
 */
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

public class FaLaoWang : MonsterBossBase
{
    public bool IsMove = true;

    SkeletonAnimation blackHole;
    SkeletonAnimation teXiao;
    public override void Init(int hp, float speed, MonsterCTRL monsterCTRL, MonsterWay monsterWay, int spValue)
    {
        base.Init(hp, speed, monsterCTRL, monsterWay, spValue);
        teXiao = transform.Find("特效").GetComponent<SkeletonAnimation>();
        StartCoroutine(BossMove());
        StartCoroutine(Buff());
    }

    protected IEnumerator Buff()
    {

        blackHole = Instantiate(Resources.Load<SkeletonAnimation>("怪物/特效/黑洞"));
        blackHole.gameObject.SetActive(false);
        // SetParent with worldPositionStays false places the black hole in the same local space as
        // the boss, whose localPosition also comes from GetPos.
        blackHole.transform.SetParent(transform.parent, false);
        // Placed where the way puts progress 0.02, and the summoned monsters are given this same
        // way.
        blackHole.transform.localPosition = m_MonsterWay.GetPos(0.02f);


        yield return new WaitForSeconds(2);
        IsMove = false;
        // Uses the current HP, so the summons weaken as the boss takes damage: at 1000 HP, the HP
        // monster gets 100 and the Speed monster gets 50, with the cast truncating fractions.
        m_MonsterCTRL.MonsterCreate((int)(HP*0.1f),20f,10,EMonsterType.HP,m_MonsterWay);
        blackHole.gameObject.SetActive(true);
        blackHole.AnimationState.SetAnimation(0, "blackhole", false);

        yield return new WaitForSeconds(1);
        m_MonsterCTRL.MonsterCreate((int)(HP*0.05f),10f,10,EMonsterType.Speed, m_MonsterWay);
        blackHole.AnimationState.SetAnimation(0, "blackhole", false);

        yield return new WaitForSeconds(2);
        IsMove = true;
        // Each cycle lasts 6 + 1 + 2 = 9 seconds, and the pharaoh effect only plays inside this
        // loop, not for the first summon.
        while (true)
        {
            yield return new WaitForSeconds(6f);
            IsMove = false;
            teXiao.gameObject.SetActive(true);
            teXiao.AnimationState.SetAnimation(0, "pharaoh", false);

            m_MonsterCTRL.MonsterCreate((int)(HP * 0.1f), 20f, 10, EMonsterType.HP, m_MonsterWay);
            blackHole.AnimationState.SetAnimation(0, "blackhole", false);

            yield return new WaitForSeconds(1);
            m_MonsterCTRL.MonsterCreate((int)(HP * 0.05f), 10f, 10, EMonsterType.Speed, m_MonsterWay);
            blackHole.AnimationState.SetAnimation(0, "blackhole", false);

            yield return new WaitForSeconds(2);
            IsMove = true;
        }

    }

    protected IEnumerator BossMove()
    {
        while (true)
        {
            PathProgress += Time.deltaTime * FinalSpeed;

            transform.localPosition = m_MonsterWay.GetPos(PathProgress);

            PosIndex = m_MonsterWay.PosIndex;

            if (PathProgress >= 1)
            {
                OnArrivePoint();
                yield break;
            }

            while (!IsMove)
            {
                yield return null;
            }

            yield return null;
        }
    }

    private void OnDestroy()
    {
        // It is not a child of the boss, so it has to be destroyed separately (its object, not only the component).
        if (blackHole) Destroy(blackHole.gameObject);
    }
}
