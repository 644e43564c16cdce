/// <summary>
/// Monster that spawns two ordinary children on its route when it dies.
/// </summary>
public class SplitMonster : MonsterOrdinary
{
    public override void Init(int hp, float speed, MonsterCTRL monsterCTRL, MonsterWay monsterWay, int spValue)
    {
        base.Init(hp, speed, monsterCTRL, monsterWay, spValue);
    }
    public override void Die()
    {
        base.Die();
        // Each child gets half of InitHP with integer division, so 101 gives 50. The speed
        // argument is 1/baseSpeed.
        MonsterBase m1 = MonsterCTRL.MonsterCreate(InitHP/2, 1.0f/baseSpeed, SpValue, EMonsterType.Ordinary, m_MonsterWay);
        MonsterBase m2 = MonsterCTRL.MonsterCreate(InitHP / 2, 1.0f / baseSpeed, SpValue, EMonsterType.Ordinary, m_MonsterWay);
        // The children start 0.05 and 0.1 progress behind the parent, so they do not overlap.
        m1.PathProgress = PathProgress - 0.05f;
        m2.PathProgress = PathProgress - 0.1f;
    }


    public override void OnGiveBack()
    {
        base.OnGiveBack();
    }
}
