/*
 * Dice that, when destroyed, gives its player SP and shows the amount as floating text. OnExit is
 * reached through DestroySelf, so a merge triggers it too.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ChuCunDice : DiceUnitBase
{
    protected override void BulletInit(ref string flyPath, ref string hitPath, ref ISelectMonster selectMonster, ref System.Type bulletType, ref string bulletPath)
    {
        base.BulletInit(ref flyPath, ref hitPath, ref selectMonster, ref bulletType, ref bulletPath);
        flyPath = "储存";
    }

    protected override void OnExit()
    {
        base.OnExit();
        // The refund is skill[0] times grade, and the text below shows it.
        PlayerCTRL.AddSp((int)Property.skill[0] * Property.grade);

        // The popup starts at the dice, rises to local Y 0.35 over one second, then destroys
        // itself in the tween's completion callback.
        GameObject p = Object.Instantiate(Resources.Load<GameObject>("骰子/Buff效果/矿产加SP"));
        Text txt = p.GetComponentInChildren<Text>();
        p.transform.position = transform.position;
        p.gameObject.SetActive(true);
        // The cast comes before the multiply: skill[0] 2.7 at grade 3 gives 2 * 3 = 6.
        txt.text = "+" + ((int)Property.skill[0] * Property.grade);
        p.transform.DOLocalMoveY(0.35f, 1).OnComplete(() => {
            p.gameObject.SetActive(false);
            Destroy(p);
        });
    }
}
