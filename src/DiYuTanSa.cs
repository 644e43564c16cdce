/*
 * A boss that, two seconds after spawning, downgrades between 4 and 8 of the player's dice units
 * and stands still for one second. After that it makes a one-second dash every six seconds by
 * tripling its base speed. Buff and BossMove share IsMove: Buff pauses and resumes the walk
 * through it. BossMove also aims the dash effect from the boss's frame-to-frame movement
 * direction.
 */
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

public class DiYuTanSa : MonsterBossBase
{
    /// <summary>
    /// While this is false, BossMove waits frame by frame after its current step, and PathProgress
    /// does not advance.
    /// </summary>
    public bool IsMove=true;
    private SkeletonAnimation teXiao;
    private Transform chongCi;
    private Vector3 oldPos;
    private Vector3 Dir;

    public override void Init(int hp, float speed, MonsterCTRL monsterCTRL, MonsterWay monsterWay, int spValue)
    {
        base.Init(hp, speed, monsterCTRL, monsterWay, spValue);

        teXiao = transform.Find("特效").GetComponent<SkeletonAnimation>();
        chongCi = transform.Find("冲刺");

        StartCoroutine(BossMove());
        StartCoroutine(Buff());
    }

    void Skill()
    {
        PlayerCTRL playerCTRL = m_MonsterCTRL.Player;
        List<DiceUnitBase> diceUnitBases = new List<DiceUnitBase>(playerCTRL.AllDiceUnit);
        // The integer Random.Range excludes its upper bound, so count is between 4 and 8; the loop
        // also stops when there are fewer units.
        int count = UnityEngine.Random.Range(4,9);
        // Takes the first count units in list order, not a random selection.
        for (int i = 0; i < count && i<diceUnitBases.Count; i++)
        {
            CreateBuff(diceUnitBases[i].transform.position);
            diceUnitBases[i].DestroySelf();

            // A grade 1 unit is only removed; a unit of grade 3 is replaced by a grade 2 unit at
            // the same DiceUnitPos with the same ID.
            if (diceUnitBases[i].Property.grade>1)
            {
                playerCTRL.CreateTargetPosgradeDiceUnit(diceUnitBases[i].Property.grade-1, diceUnitBases[i].DiceUnitPos, diceUnitBases[i].ID);
            }

        }
    }

    protected IEnumerator Buff()
    {
        yield return new WaitForSeconds(2);
        Skill();
        teXiao.gameObject.SetActive(true);
        teXiao.AnimationState.SetAnimation(0, "lion", false);
        IsMove = false;

        yield return new WaitForSeconds(1);
        IsMove = true;

        while (true)
        {
            yield return new WaitForSeconds(6.0f);
            // The speed is tripled and then divided by 3 one second later, which restores it; for
            // example, 0.5 becomes 1.5 during the dash. FinalSpeed reads baseSpeed, so the
            // movement speeds up.
            baseSpeed *= 3;
            chongCi.gameObject.SetActive(true);

            yield return new WaitForSeconds(1);
            baseSpeed /= 3f;
            chongCi.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 创建降级效果
    /// </summary>
    /// <param name="vector3"></param>
    void CreateBuff(Vector3 vector3)
    {
        // The prefab is loaded from Resources on each call, and each instance is destroyed one
        // second later.
        Transform effect = Instantiate(Resources.Load<Transform>("怪物/特效/降级"));
        effect.position = vector3;
        Destroy(effect.gameObject,1);
    }

    protected IEnumerator BossMove()
    {
        // oldPos holds the last world position, so the movement direction can be worked out each
        // frame.
        oldPos = this.transform.position;
        while (true)
        {
            PathProgress += Time.deltaTime * FinalSpeed;
            transform.localPosition = m_MonsterWay.GetPos(PathProgress);
            PosIndex = m_MonsterWay.PosIndex;
            if (this.transform.position != oldPos)
            {
                Dir = this.transform.position - oldPos;
                oldPos = this.transform.position;
                if (Dir!=Vector3.zero)
                {
                    // Points the dash effect's up axis against the direction of travel, then
                    // places it 0.6 world units ahead of the boss along that direction.
                    chongCi.transform.up = -Dir;
                    chongCi.transform.localPosition = Vector3.zero;
                    chongCi.transform.Translate(Dir.normalized*0.6f, Space.World);
                }
            }

            if (PathProgress >= 1)
            {
                OnArrivePoint();
                yield break;
            }

            // The frames spent here are not added to PathProgress, so a pause delays arrival by
            // its full length.
            while (!IsMove)
            {
                yield return null;
            }

            yield return null;
        }
    }
}
