using System.Collections.Generic;
using UnityEngine;

public class LianNuDice : DiceUnitBase
{
    /// <summary>
    /// Sorts the passed list in place by path progress, ascending.
    /// </summary>
    public Vector3 SelectMonster(List<MonsterBase> monsterBases)
    {
        monsterBases.Sort((a, b) =>
        {
            return a.PathProgress > b.PathProgress ? 1 : a.PathProgress < b.PathProgress ? -1 : 0;
        });

        // Needs at least two monsters; with fewer it returns zero.
        if (monsterBases.Count > 1)
        {
            Vector3 dir = monsterBases[1].transform.position - transform.position;
            dir.z = transform.position.z;
            return dir;
        }
        return Vector3.zero;
    }
    protected override void StartATK()
    {
        var dir = m_SelectMonster.SelectMonster(PlayerCTRL.GetCanAttackMonster(), transform.position);
        CreateBullet(dir);
        // The second shot aims at its own target (CreateBullet skips a zero direction).
        CreateBullet(SelectMonster(PlayerCTRL.GetCanAttackMonster()));
    }
}
