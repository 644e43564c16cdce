/*
 * Shows a piece-collection progress bar. Show(int id) fetches one block's data from the server,
 * and Show(num, expend, isHave) builds the data locally. Both end in Show(SingleDiceInfo), which
 * fills the bar, the count label and the arrow state. Pending requests owned by this object are
 * dropped when it is disabled.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class PiecesProgress : MonoBehaviour
{
    private Image progressBar;
    public Color cannot;
    public Color can;
    private GameObject  jianTouMove;
    private GameObject jianTou;
    private Text num;


    // Start is called before the first frame update
    void Start()
    {
        // Replays the arrow animation every 1.5 seconds through PlayArrowAnim.
        InvokeRepeating("PlayArrowAnim", 1.5f, 1.5f);
    }
    /// <summary>
    /// The reply arrives later through BackInfo, which draws only when code is 1.
    /// </summary>
    public void Show(int id)
    {
        var network = new NetworkRequest<SingleDiceInfo>("userapp/v1.User_block/getUserBlockOnes", BackInfo, false);
        network.AddKeyValue("block_id", GameInfo.cacheData.GetBlock_id(id));
        NetworkMng.Instance.AddPOSTRequest<SingleDiceInfo>(network, this);
    }

    public void Show(int num,int expend,int isHave)
    {
        SingleDiceInfo diceInfo = new SingleDiceInfo
        {
            debris_num = num,
            upgrade_state = isHave,
            expend_debris = expend
        };
        Show(diceInfo);
    }

    private void BackInfo(SingleDiceInfo diceInfo, int code, string errMsg)
    {
        if(code == 1)
        {
            Show(diceInfo);
        }
    }
    public void Show(SingleDiceInfo info)
    {
        // Children are found on first use and cached, so Show works whichever overload reaches it
        // first.
        if (!this.progressBar)
        {
            progressBar = transform.Find("进度条/Image").GetComponent<Image>();
        }
        if (!this.num)
        {
            num = transform.Find("已有碎片").GetComponent<Text>();
        }
        if (!jianTouMove)
        {
            jianTouMove = transform.Find("进度条/上箭头动").gameObject;
        }
        if (!jianTou)
        {
            jianTou = transform.Find("进度条/上箭头").gameObject;
        }

        // An upgrade_state of 1 draws progress toward the next upgrade; any other value draws a
        // full bar labelled MAX.
        if (info.upgrade_state == 1)
        {
            
        num.text = info.debris_num + "/" + info.expend_debris;
           
        // For example, 3 of 10 pieces gives 0.3. At or above the cost, the bar takes the can
        // colour and the moving arrow replaces the still one.
        progressBar.fillAmount = (float)info.debris_num/ (float)info.expend_debris;
            if(info.debris_num >= info.expend_debris)
            {
                progressBar.color = can;
                jianTouMove.SetActive(true);
                jianTou.SetActive(false);
            }
            else
            {
                progressBar.color = cannot;
                jianTouMove.SetActive(false);
                jianTou.SetActive(true);
            }
        }
        else
        {
            num.text = info.debris_num + "/MAX";
            progressBar.fillAmount = 1;
            progressBar.color = cannot;
            jianTouMove.SetActive(false);
            jianTou.SetActive(true);
        }
    }

    private void OnDisable()
    {
        NetworkMng.Instance.RemoveAllRequestAtObj(this);
    }
    private void PlayArrowAnim()
    {
        // jianTouMove is unset until the first Show, so the timer does nothing until then.
        SkeletonGraphic animation = jianTouMove?.GetComponent<SkeletonGraphic>();
        if (animation == null)
        {
            return;
        }
        animation.AnimationState.SetAnimation(0, "animation", false);
    }
}
