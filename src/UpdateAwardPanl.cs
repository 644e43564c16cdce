/*
 * On start, posts the app version to ask for an update reward. If the reply code is 1, the reward
 * panel opens and shows the diamond count, and its button hides the panel again.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpdateAwardPanl : MonoBehaviour
{
    private Button closeBtn;
    private Text diamondTex;
    private Transform panl;
    private void Start()
    {
        panl = transform.Find("跟新奖励");
        diamondTex = transform.Find("跟新奖励/Image/钻石/Text").GetComponent<Text>();
        closeBtn = transform.Find("跟新奖励/Image/Button").GetComponent<Button>();
        closeBtn.onClick.AddListener(ClosePanl);
        NetworkRequest<BackData> network = new NetworkRequest<BackData>("userapp/v1.Common/getVersionAward", CallBack,true);
        network.AddKeyValue("version", Application.version);
        NetworkMng.Instance.AddPOSTRequest<BackData>(network, this);
    }

    private void CallBack(BackData backData, int code, string errMsg)
    {
        if(code == 1)
        {
            panl.gameObject.SetActive(true);
            // For example, a diamond value of 50 shows as X50.
            diamondTex.text = "X" + backData.diamond;
        }
    }

    private void ClosePanl()
    {
        panl.gameObject.SetActive(false);
    }
    class BackData
    {
        /// <summary>
        /// 新增的钻石
        /// </summary>
        public int diamond;
    }
}
