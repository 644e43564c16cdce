/*
 * Lets this dice merge with any dice of equal grade. When the other dice has a different ID, the
 * two dice swap slots instead of merging.
 */
using UnityEngine;

public class HuanWeiDice : DiceUnitBase
{
    public override bool IsCanMerge(DiceUnitBase press, DiceUnitBase other)
    {
        DiceAttribute p = press.Property;
        DiceAttribute o = other.Property;
        // With the same ID, merging needs equal grades below 7, so two grade-7 dice of this kind
        // cannot merge. Different IDs only need equal grades.
        if (press.ID == other.ID)
        {
            if (p.grade < 7 && p.grade == o.grade)
            {
                return true;
            }
            return false;
        }
        if (p.grade == o.grade)
        {
            return true;
        }
        return false;
    }

    protected override bool MergeBeforeEffect(DiceUnitBase self, DiceUnitBase other,out bool isContinueMergeBefore)
    {
        isContinueMergeBefore = false;

        // Same-ID pairs return true and go on with the normal merge. Other pairs swap parents, are
        // re-centred, and return false.
        if (self.ID== other.ID)
        {
            return true;
        }

        Transform temp = self.transform.parent;
        self.transform.SetParent(other.transform.parent,false);
        other.transform.SetParent(temp,false);

        self.transform.localPosition = Vector3.zero;
        other.transform.localPosition = Vector3.zero;
        return false;
    }
}
