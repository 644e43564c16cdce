/*
 * Bullet whose damage grows with travel distance, while DOTween enlarges it over its flight.
 */
using DG.Tweening;
using UnityEngine;

public class KongJianBullet : ReflectBullet
{
    private Tweener tweenerCore;

    protected override void ATKTargetMonster(MonsterBase TargetMonster)
    {
        HarmInof atk = stats.FinalDamageCalculation(TargetMonster);
        // Distance is in steps of 1.14 units: 2.28 units gives 2, and with skill[0] 10 that adds
        // 20.
        var distance = ((m_DiceUnit.DiceUnitPos.position - TargetMonster.transform.position).magnitude/1.14);

        int distanceAtk = (int) (distance * m_DiceUnit.Property.skill[0]);
        TargetMonster.CutDownHP(atk.atk + distanceAtk, atk);
    }

    public override void OnCreate()
    {
        base.OnCreate();
        transform.localScale = Vector3.one * 0.3f;
        // Grows from 0.3 to 1.8 scale over 5 seconds; OnGiveBack kills the tween so it cannot act
        // on a reused object.
        tweenerCore = transform.DOScale(Vector3.one * 1.8f, 5);
    }

    public override void OnGiveBack()
    {
        base.OnGiveBack();
        tweenerCore?.Kill();
    }
}
