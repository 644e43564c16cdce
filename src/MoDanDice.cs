/*
 * Init builds a TimeTool with NumLoop(skill[1], 1), which OnUpdate ticks and which calls Create.
 * Create destroys this dice and asks PlayerCTRL for a dice one grade higher, with this dice passed
 * as the target.
 */
using System;
using UnityEngine;

public class MoDanDice : DiceUnitBase
{
    TimeTool time;
    public override void Init(PlayerCTRL player, Transform diceUnitPos, int spGrade, int grade)
    {
        base.Init(player, diceUnitPos, spGrade, grade);
        time = TimeTool.NumLoop(Property.skill[1], 1);
        time.AddAction(new Action(Create));
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        time.Update();
    }

    private void Create()
    {
        DestroySelf();
        // The grade is capped at 7: grade 3 becomes 4, and grade 7 stays 7.
        PlayerCTRL.CreateTargetPosDiceUnit(Mathf.Clamp(Property.grade + 1, 1, 7), this);
    }
}
