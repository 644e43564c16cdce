/*
 * Dice type that adds nothing to the DiceUnitBase behaviour.
 */
using UnityEngine;

public class FengDice : DiceUnitBase
{
}
