/*
 * Manages pooled damage tips. Start creates one named pool from the prefab under this transform,
 * GetText takes an element and returns its DamageTip, and GiveText returns a tip's object to the
 * pool.
 */
using UnityEngine;
using PoolsManageSpace;
/// <summary>
/// 伤害提示管理器
/// </summary>
public class HarmHint : MonoBehaviour
{
    public Transform prefab;
    public static HarmHint Instance;

    private static string poolName = "伤害提示";

    void Start()
    {
        // Instance is set in Start, so other code can use it only after this Start has run.
        Instance = this;
        CreateTipPool(prefab);
    }
    void CreateTipPool(Transform prefab)
    {
        PoolsManage.Instance.CreatePool(poolName, prefab.gameObject, 200, transform);
    }
    public DamageTip GetText()
    {
        return PoolsManage.Instance.GetElement(poolName).GetComponent<DamageTip>();
    }
    public void GiveText(Transform t)
    {
        PoolsManage.Instance.GiveBack(t.gameObject);
    }
}
