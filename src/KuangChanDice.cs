/*
 * A coroutine adds SP to PlayerCTRL every skill[1] seconds and shows the amount in a popup. The
 * popup rises with a DOTween move and hides when the move completes. StartDiceBuff starts the loop
 * and StopDiceBuff stops it.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class KuangChanDice : DiceUnitBase
{
    public Coroutine buff;
    GameObject txt;
    Text text;
    public override void StartDiceBuff()
    {
        buff = StartCoroutine(Buff());
    }
    public override void StopDiceBuff()
    {
        StopCoroutine(buff);
    }
    private IEnumerator Buff()
    {
        // The popup is created on the first start and reused by later starts.
        if (!txt)
        {
            txt = GameObject.Instantiate(Resources.Load<GameObject>("骰子/Buff效果/矿产加SP"));
            text = txt.GetComponentInChildren<Text>();
            txt.transform.SetParent(this.transform,false);
        }
        txt.gameObject.SetActive(false);
        while (true)
        {
            yield return new WaitForSeconds(Property.skill[1]);
            // Resetting to zero on each cycle undoes the previous rise, so every popup starts at
            // the dice centre.
            txt.transform.localPosition = Vector3.zero;
            txt.gameObject.SetActive(true);
            // Adds skill[0] × grade, truncated to an int, and shows that amount.
            int sp = (int)(Property.skill[0] * Property.grade);
            // For example, skill[0] 1.5 at grade 3 gives 4.5, which truncates to 4 and shows "+4".
            text.text = "+" + sp;
            // Moves to local y 0.71 over one second, and the completion callback hides the popup.
            txt.transform.DOLocalMoveY(0.71f, 1f, false).OnComplete(() =>
            {
                txt.gameObject.SetActive(false);
            });
            PlayerCTRL.SP += sp;
        }
    }
}
