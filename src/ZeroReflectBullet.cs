/*
 * Reflecting bullet with no collision budget.
 */
using System;
using UnityEngine;

public class ZeroReflectBullet : ReflectBullet
{
    public override void Init(DiceUnitBase diceUnit, Vector3 pos, Vector3 dir, Func<BuffMonsterBase> createBuff)
    {
        // This must be set before base.Init, which reads it to set the collision count to 0. The
        // first counted hit then removes the bullet.
        isReflect = false;
        base.Init(diceUnit, pos, dir, createBuff);
    }
}
