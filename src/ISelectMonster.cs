using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 瞄准规则: returns the shooting direction from pos (the rules are in AimRule.cs).
/// </summary>
public interface ISelectMonster
{
    Vector3 SelectMonster(List<MonsterBase> monsterBases, Vector3 pos);
}
