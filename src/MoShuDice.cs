/*
 * Each StartDiceBuff waits skill[1] seconds and adds skill[0] SP, truncated to an int. It then
 * destroys this dice and calls CreateTargetPosDiceUnit with the same grade and this dice.
 */
using System.Collections;
using UnityEngine;

public class MoShuDice : DiceUnitBase
{
    private Coroutine coroutine;
    public override void StartDiceBuff()
    {
        base.StartDiceBuff();
        coroutine = StartCoroutine(Buff());
    }
    IEnumerator Buff()
    {
        yield return new WaitForSeconds(Property.skill[1]);
        PlayerCTRL.AddSp((int)Property.skill[0]);

        DestroySelf();
        PlayerCTRL.CreateTargetPosDiceUnit(Property.grade, this);
    }

    public override void StopDiceBuff()
    {
        base.StopDiceBuff();
        StopCoroutine(coroutine);
    }
}
