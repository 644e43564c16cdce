/*
 * Holds game-wide static state: the selected level index, the cleared-level count, the account,
 * the cached dice list and the level configuration. The configuration is read from a Resources
 * text asset on first use. DataInit requests the player's dice list, and on success the reply
 * fills the cache and ConfigMng before the stored callback runs. Award picks a level's reward
 * using SceneIndex and MaxCustoms, and StrikeHarm sums a bonus over the cached dice. CacheData can
 * refresh the same list and offers lookups over it.
 */
using System;
using GalaxyHero.Tasks;
using UnityEngine;

public class GameInfo
{
    public static int[] DiceTeam = new int[] { 4008,3003 };     //初始上阵骰子
    public static int SceneIndex = 0;
    private static SceneList sceneList;
    public static PlayerAccountInfo accountInfo = new PlayerAccountInfo();
    public static CacheData cacheData = new CacheData();
    public static EPattern pattern;                                       //防御模式

    /// <summary>
    /// Cleared-level count, set by the level-select screen from the server's reply, and 0 until
    /// then.
    /// </summary>
    public static int MaxCustoms = 0;

    private static AwardInfo award;
    public static AwardInfo Award {
        get
        {
            // An index at or past the cleared count gets the first award, and an earlier one the
            // loop award; with MaxCustoms 3, index 3 gets first and index 2 gets loop.
            if (MaxCustoms <= SceneIndex)
            {
                return GameInfo.SceneList.sceneDatass[SceneIndex].awardInfos.first;
            }
            else
            {
                return GameInfo.SceneList.sceneDatass[SceneIndex].awardInfos.loop;
            }
        } }
    public static SceneList SceneList
    {
        get
        {
            // Parsed once, then the same object is returned on every later read.
            if (sceneList == null) {    //初始化关卡信息
                sceneList = JsonUtility.FromJson<SceneList>(Resources.Load<TextAsset>("配置表/SceneData").text);
            }
            return sceneList;
        }
    }
    public static void DataInit(Action callBack,object sender)
    {
        // The callback sits in one static field, so a second DataInit before the reply arrives
        // replaces the first callback.
        upDateBack = callBack;
        NetworkRequest<DiceInfoForNetwork[]> dice = new NetworkRequest<DiceInfoForNetwork[]>("userapp/v1.User_block/getUserBlock",DiceInfoBack, false);
        NetworkMng.Instance.AddPOSTRequest<DiceInfoForNetwork[]>(dice,sender);
    }
    private static Action upDateBack;
    private static void DiceInfoBack(DiceInfoForNetwork[] diceInfos, int code, string errMsg)
    {
        // On a failed code the cache stays as it was and the callback does not run.
        if (NetworkMng.CodeAnalysis(code, errMsg))
        {
            cacheData.allDiceInfo = diceInfos;
            ConfigMng.SetOwnDice(diceInfos);
            upDateBack?.Invoke();
        }
    }
    public static float StrikeHarm
    {
        get
        {
            if (cacheData.allDiceInfo == null|| cacheData.allDiceInfo.Length==0)
            {
                Debug.LogError("缓存方块信息为空,暴击伤害改为0");
                return 0;
            }
            float result = 0;
            // Starts from 100; each owned dice adds its level minus a rarity offset of 1, 3, 5 or
            // 7, times the rarity's integer value. A common dice at level 4 adds 3 times that
            // value, and a dice at its offset level adds nothing.
            foreach (var item in cacheData.allDiceInfo)
            {
                if (item.is_have != 0)
                {
                    DiceInfo diceInfo = DiceInfoMng.GetDiceInfo(item.block_number);
                    if (diceInfo != null)
                    {
                        switch (diceInfo.rarity)
                        {
                            case DiceDasics.Equality.common:
                                result += (item.level - 1) * (int)diceInfo.rarity;
                                break;
                            case DiceDasics.Equality.rare:
                                result += (item.level - 3) * (int)diceInfo.rarity;
                                break;
                            case DiceDasics.Equality.epic:
                                result += (item.level - 5) * (int)diceInfo.rarity;
                                break;
                            case DiceDasics.Equality.legend:
                                result += (item.level - 7) * (int)diceInfo.rarity;
                                break;
                            // Rarities outside the four cases add nothing.
                            default:
                                break;
                        }
                    }

                }
            }
            // Every read of this property also reports the result to GameTaskProxy before
            // returning it.
            GameTaskProxy.Instance.AddUserHut((100 + result).ToString());
            return 100 + result;
        }
    }
}

public class CacheData
{
    public DiceInfoForNetwork[] allDiceInfo;
    System.Action onRefreshDiceInfo;
    public void RefreshDiceInfo(System.Action onBack)
    {
        // The callback runs only after a successful reply, once allDiceInfo and ConfigMng have
        // been updated.
        onRefreshDiceInfo = onBack;
        NetworkRequest<DiceInfoForNetwork[]> dice = new NetworkRequest<DiceInfoForNetwork[]>("userapp/v1.User_block/getUserBlock", DiceInfoBack, true);
        NetworkMng.Instance.AddPOSTRequest<DiceInfoForNetwork[]>(dice, this);
    }
    private void DiceInfoBack(DiceInfoForNetwork[] diceInfos, int code, string errMsg)
    {
        if (NetworkMng.CodeAnalysis(code, errMsg))
        {
            allDiceInfo = diceInfos;
            ConfigMng.SetOwnDice(diceInfos);
            onRefreshDiceInfo?.Invoke();
        }
    }
    /// <summary>
    /// 根据方块ID获取BlockID
    /// </summary>
    /// <param name="diceID"></param>
    /// <returns></returns>
    public int GetBlock_id(int diceID)
    {
        // Returns the block_id of the first match, or 0 with an error log when the number is
        // absent.
        foreach (var item in allDiceInfo)
        {
            if (item.block_number == diceID)
            {
                return item.block_id;
            }
        }
        Debug.LogError("服务器没有该方块:" + diceID);
        return 0;
    }
    /// <summary>
    /// 根据筛子ID查询等级
    /// </summary>
    /// <param name="diceID"></param>
    /// <returns></returns>
    public int GetLevel(int diceID)
    {
        // Gives level 1 both before the cache is loaded and for numbers not in it.
        if (allDiceInfo==null)
        {
            return 1;
        }
        foreach (var item in allDiceInfo)
        {
            if (item.block_number == diceID)
            {
                return item.level;
            }
        }
        Debug.LogError("本地没有该方块:" + diceID);
        return 1;
    }
    /// <summary>
    /// 根据blockID获取diceID
    /// </summary>
    /// <param name="block_id"></param>
    /// <returns></returns>
    public int GetDiceID(int block_id)
    {
        // Reverse of GetBlock_id: returns the block_number of the first entry whose block_id
        // matches, else 0.
        foreach (var item in allDiceInfo)
        {
            if (item.block_id == block_id)
            {
                return item.block_number;
            }
        }
        Debug.LogError("本地没有该方块:" + block_id);
        return 0;
    }
    /// <summary>
    /// 根据骰子编号判断是否拥有
    /// </summary>
    /// <param name="diceID"></param>
    /// <returns></returns>
    public bool IsHaveDice(int diceID)
    {
        // A number missing from the list counts as not owned, the same as is_have equal to 0.
        foreach (var item in allDiceInfo)
        {
            if (item.block_number == diceID)
            {
                if (item.is_have == 0)
                {
                    return false;
                }
                else
                {
                    return true;
                }

            }
        }
        return false;
    }
    public int OwnDiceNum
    {
        get
        {
            // Counts the entries whose is_have is nonzero.
            int num = 0;
            if (allDiceInfo==null)
            {
                return 0;
            }
            foreach (var item in allDiceInfo)
            {
                if (item.is_have!=0)
                {
                    num++;
                }
            }
            return num;
        }
    }
    public int DiceSum
    {
        get
        {
            if (allDiceInfo == null)
            {
                return 0;
            }
            else
            {
                // Counts every entry, owned or not.
                return allDiceInfo.Length;
            }
        }
    }

}
