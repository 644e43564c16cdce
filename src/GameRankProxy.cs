/*
 * Lazily created singleton that holds the latest ranking. Init sets an empty array, so the count
 * is 0 until a response arrives. RefreshList posts a request: on code 1 it replaces the list and
 * the player's own entry and then notifies listeners, and any other code logs the error message.
 * CommitScore posts a score and only logs the result.
 */
using UnityEngine;
using LitJson;

public class GameRankProxy
{
    static GameRankProxy _instance;

    public static GameRankProxy Instance {
        get {
            if (_instance == null) {
                _instance = new GameRankProxy();
                _instance.Init();
            }
            return _instance;
        }
    }

    GameRankInfo[] rankInfos;
    GameRankInfo myRankInfo;

    public GameRankInfo GetMyRankInfo() {
        return myRankInfo;
    }

    public GameRankInfo GetRankInfoByIndex(int index) {
        return rankInfos[index];
    }

    public int GetRankInfoCount() {
        return rankInfos.Length;
    }

    /// <summary>
    /// Raised only after a successful RefreshList, once both the list and the own entry have been
    /// replaced.
    /// </summary>
    public System.Action refreshRankListAction;



    private void Init() {
        rankInfos = new GameRankInfo[0];
    }

    public void RefreshList() {
        NetworkRequest<GameRankResult> requestInfo = new NetworkRequest<GameRankResult>("userapp/v1.Currency/endlessIntegralList", delegate(GameRankResult info, int code, string errMsg) {
            if (code == 1)
            {
                rankInfos = info.list;
                myRankInfo = info.user;
                refreshRankListAction?.Invoke();
            }
            else
            {
                Debug.LogError(errMsg);
            }
        }, true);
        NetworkMng.Instance.AddPOSTRequest(requestInfo,this);
    }

    public void CommitScore(int score) {
        NetworkRequest<string> requestInfo = new NetworkRequest<string>("userapp/v1.Currency/addEndlessIntegral", delegate (string info, int code, string errMsg) {
            if (code == 1)
            {
                Debug.Log("上传无尽积分成功");
            }
            else
            {
                Debug.LogError(errMsg);
            }
        }, true);
        // The score is sent under the key "integral".
        requestInfo.AddKeyValue("integral", score);
        NetworkMng.Instance.AddPOSTRequest(requestInfo, this);
    }
}
