/*
 * Runs a wave-based PVE fight on top of FightMng. Init sets the mode to PVE, finds the panels and
 * labels under the canvas UI root by hierarchy path, and starts the wave controller's Appear
 * coroutine. The controller reports each new round through OnBoutStart, which updates the counters
 * and boss icon. The first LessenHP call ends the fight: FightEnd stops coroutines, shows the
 * result panel and posts the fragment count, and the confirm button loads the Main scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// PVE形式战斗管理
/// </summary>
public class PVEFightMng : FightMng
{
    private PVEAppearCTRL pVEAppearCTRL;
    private Transform UIRoot;
    [HideInInspector]
    public GameObject BoCiPanl;
    [HideInInspector]
    public Text BoCiTxt;
    [HideInInspector]
    public GameObject EndPanl;
    [HideInInspector]
    public Button EndBtn;

    private Text boutNum;
    private Text BoxNum;
    private Text UpBoutNum;
    private Text NumberPieces;
    private Image BossIcon;
    /// <summary>
    /// Guards FightEnd so the end panel and the server request happen once, even if LessenHP is
    /// called repeatedly.
    /// </summary>
    private bool isEnd;
    public int HP = 1;
    protected override void Init()
    {
        isEnd = false;
        GameInfo.pattern = EPattern.PVE;
        // Every lookup depends on exact hierarchy names; a renamed object makes Find return null
        // and the following member access throws.
        UIRoot = GameObject.Find("Canvas/背景/UI").transform;
        BoCiPanl = UIRoot.Find("波次").gameObject;
        BoCiTxt = UIRoot.Find("波次/Text").GetComponent<Text>();
        EndPanl = UIRoot.Find("结束").gameObject;
        EndBtn = UIRoot.Find("结束/确定").GetComponent<Button>();
        boutNum = UIRoot.Find("结束/回合").GetComponent<Text>();
        BoxNum = UIRoot.Find("结束/Text").GetComponent<Text>();
        BossIcon = UIRoot.Find("回合数/Boss").GetComponent<Image>();
        NumberPieces = UIRoot.Find("碎片数/Text").GetComponent<Text>();
        UpBoutNum = UIRoot.Find("回合数/Text").GetComponent<Text>();
        EndBtn.onClick.AddListener(()=> {
            SceneManager.LoadScene("Main");
        });

        pVEAppearCTRL = new PVEAppearCTRL(this);
        StartCoroutine(pVEAppearCTRL.Appear());
    }

    public override List<MonsterBase> GetCanAttackMonster(MonsterCTRL monsterCTRL)
    {        
        List<MonsterBase> list = new List<MonsterBase> ();
        // Builds a new list, so callers can add to or remove from it without changing
        // monsterCTRL.Monsters.
        list.AddRange(monsterCTRL.Monsters);

        return list;
    }

    public override void AddSP(MonsterBase monsterBase)
    {
        // Monsters above position index 1 give their SpValue to both players; others give a fixed
        // 10 only to their own controller's player. Base AddSP runs in both cases.
        if (monsterBase.GetPosIndex() > 1)
        {
            m_Player.AddSp (monsterBase.SpValue);
            m_OtherPlayer.AddSp(monsterBase.SpValue);
        }
        else
        {
            monsterBase.MonsterCTRL.Player.AddSp(10);
        }
        base.AddSP(monsterBase);
    }

    public void FightEnd(int bout,int box)
    {
        if(isEnd)
        {
            return;
        }
        isEnd = true;
        // Halts the Appear coroutine so no further waves spawn after the end.
        StopAllCoroutines();
        EndPanl.SetActive(true);
        BoxNum.text = "宝箱碎片 x"+ box;
        boutNum.text ="回合"+ bout;

        var request = new NetworkRequest<int>("userapp/v1.User_treasure_chest/addPveFragment",null, false);
        request.AddKeyValue("number", box);
        NetworkMng.Instance.AddPOSTRequest<int>(request, this);
    }
    /// <summary>
    /// 扣HP
    /// </summary>
    /// <param name="m_MonsterCTRL"></param>
    public override void LessenHP(MonsterCTRL m_MonsterCTRL)
    {
        // Any HP loss ends the run; with Sn 3 the panel shows round 4 and 3 fragments.
        FightEnd(pVEAppearCTRL.Sn + 1, pVEAppearCTRL.Sn);
    }
    /// <summary>
    /// 回合开始
    /// </summary>
    /// <param name="bout"></param>
    public void OnBoutStart(int bout)
    {
        SetBossIcon(bout);

        // Shows one less than the round, e.g. round 5 shows 4 fragments.
        NumberPieces.text = (bout - 1).ToString();
        UpBoutNum.text = bout.ToString();
    }

    private void SetBossIcon(int bout)
    {       
        // Searches from the current round's index onward and shows the first upcoming boss; if
        // none remains, the icon keeps its previous sprite.
        for (int i = bout-1; i < pVEAppearCTRL.rounds.Length; i++)
        {
            if (pVEAppearCTRL.rounds[i].BOSS != 0)
            {
                BossInfo info = BossInfoMng.GetBossInfo(pVEAppearCTRL.rounds[i].BOSS);
                BossIcon.sprite = info.GetSprite();
                break;
            }
        }
      
    }
}
