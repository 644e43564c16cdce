/*
 * A boss base that marks itself alive in Init and, after the base bookkeeping of Vanish or Die,
 * deactivates and destroys its GameObject instead of leaving it for reuse.
 */
using UnityEngine;

public class MonsterBossBase : MonsterBase
{
    public int ID;//ID
    public float[] skills;//技能参数

    public override void Init(int hp, float speed, MonsterCTRL monsterCTRL, MonsterWay monsterWay,int spValue)
    {
        base.Init(hp, speed, monsterCTRL, monsterWay, spValue);
        isDie = false;
    }

    public override void Vanish()
    {
        base.Vanish();
        gameObject.SetActive(false);
        Destroy(gameObject);
    }

    public override void Die()
    {
        base.Die();
        gameObject.SetActive(false);
        Destroy(gameObject);
    }
}
