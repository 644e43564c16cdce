/*
 * Pooled floating damage number. SetText picks the crit or normal TextMesh, places it on the
 * target and shrinks it from 1.8 to 1 over 0.3 s. MoveY then raises it and fades it to transparent
 * over another 0.3 s before handing the transform back to HarmHint. Update keeps it following the
 * target in the meantime.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;

public class DamageTip : PoolElement
{
    private TextMesh generalText;
    private TextMesh critText;
    private Transform pos;
    private TextMesh text;

    public void SetText(string txt, Transform pos, HarmInof info)
    {
        // The child lookups are cached on first use, so pooled reuse skips Find.
        if (!generalText) generalText = transform.Find("Text").GetComponent<TextMesh>();
        if (!critText) critText=transform.Find("暴击").GetComponent<TextMesh>();
                                                                              
        generalText.gameObject.SetActive(false);
        critText.gameObject.SetActive(false);
       
        // A crit prefixes the text with "!"; a normal hit clears any text left over from earlier
        // use.
        if (info != null && info.isCrit)
        {
            text = critText;
            text.text = "!";
        }
        else
        {
            text = generalText;
            text.text = "";
        }
        text.gameObject.SetActive(true);
        text.text += txt;
       
        this.pos = pos;
        transform.position = pos.position;
        text.color = Color.white;
        text.transform.localScale = Vector3.one * 1.8f;
        
        text.transform.DOScale(1, 0.3f).OnComplete(MoveY);
        // The start height is reset here because MoveY moved the text up on the previous use.
        text.transform.localPosition = new Vector3(0, 0.5f, 0);
    }

    void MoveY()
    {
        text.transform.DOLocalMoveY(1, 0.3f).OnComplete(GiveBack);
        DOTween.To(() => text.color, (x) => text.color = x, new Color(1, 1, 1, 0), 0.3f);
    }

    /// <summary>
    /// Only replaces the text of the mesh chosen by the last three-argument SetText, so that call
    /// must come first.
    /// </summary>
    public void SetText(string txt)
    {
        text.text  = txt;
    }

    void GiveBack()
    {
        HarmHint.Instance.GiveText(transform);
    }

    // Update per frame
    public void Update()
    {
        // If no target is set, or it has been destroyed, the tip stays where it was.
        if (pos)
        {
            transform.position = pos.position;
        }
    }
}
