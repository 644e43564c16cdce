using UnityEngine;

/// <summary>
/// Loads the PvP score reward rows from tabular data on start.
/// </summary>
public class PVPIntegralPanl : MonoBehaviour
{
    private PVPIntegral[] pVPIntegrals;
    // Start is called before the first frame update
    void Start()
    {
        pVPIntegrals = TabularDataMng.GetPVPIntegral();
    }
}

/// <summary>
/// One PvP score reward row: the score needed and the gold, diamonds and chest it grants.
/// </summary>
public class PVPIntegral 
{
    /// <summary>
    /// id
    /// </summary>
    public int id;
    /// <summary>
    /// 积分
    /// </summary>
    public int integral;
    /// <summary>
    /// 金币
    /// </summary>
    public int gold;
    /// <summary>
    /// 钻石
    /// </summary>
    public int diamond;
    /// <summary>
    /// 宝箱
    /// </summary>
    public int treasure_chest;
}
