/*
 * Dice whose merge also changes one random opponent dice. In ProgressNum mode it lowers that
 * dice's grade, or destroys it at grade 1. In other modes it raises the grade, stopping at 7.
 */
using UnityEngine;

public class CiShaDice : DiceUnitBase
{
    public override void MergeEffect(DiceUnitBase press, DiceUnitBase other)
    {
        base.MergeEffect(press, other);
        PlayerCTRL faceDice = FightMng.Instance.GetFaceDice(PlayerCTRL);
        // No opponent (a defence level) or no dice on its board: nothing to change.
        if (faceDice == null || faceDice.AllDiceUnit.Count == 0) return;
        // With int arguments the upper bound is excluded, so ran is always a valid index.
        int ran = Random.Range(0, faceDice.AllDiceUnit.Count);
        DiceUnitBase randomDice = faceDice.AllDiceUnit[ran];

        if (GameInfo.pattern == EFightPattern.ProgressNum) {
            if (randomDice.Property.grade == 1) {
                randomDice.DestroySelf();
            }
            else {
                randomDice.SetGrade(randomDice.Property.grade - 1);
            }
        }
        else {
            if(randomDice.Property.grade == 7) {
                return;
            }
            randomDice.SetGrade(randomDice.Property.grade + 1);
        }

    }
}
