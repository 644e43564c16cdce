/*
 * Shows a warning image when any attackable monster gets far along its path. Start loops the
 * image's alpha toward transparent and back without end, and from one second on checks the
 * player's attackable monsters once a second. The image is shown if any has reached 0.6 path
 * progress and hidden otherwise.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WarningNotices : MonoBehaviour
{
    Image image;
    Tweener pulse;
    void Start()
    {
        image = GetComponent<Image> ();
        pulse = DOTween.To(() => image.color, x => image.color = x, new Color(1, 1, 1, 0), 1).SetLoops(-1, LoopType.Yoyo);
        InvokeRepeating("JianCha", 1, 1);
    }
    // The pulse never ends by itself, so it goes with the object.
    void OnDestroy()
    {
        pulse?.Kill();
    }
    private void JianCha()
    {
        List<MonsterBase> canAttackMonster = FightMng.Instance.m_Player.GetCanAttackMonster();
        foreach (MonsterBase monster in canAttackMonster)
        {
            // The first monster at or past 0.6 ends the check with the image shown.
            if (monster.PathProgress >= 0.6f)
            {
                image.gameObject.SetActive(true);
                return;
            }
        }
        image.gameObject.SetActive(false);
    }
}
