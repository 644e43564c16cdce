using System;
using UnityEngine;

public class ZeroReflectBullet : ReflectBullet
{
    public override void Init(DiceUnitBase diceUnit, Vector3 vector2, Vector3 dir, Func<BuffMonsterBase> buffMonsterBase)
    {
        // Must be set before base Init, which reads it to size the hit budget.
        isReflect = false;
        base.Init(diceUnit, vector2, dir, buffMonsterBase);
    }
}
