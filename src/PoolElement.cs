/*
 * Base component for pooled objects: it records the pool ID and the prefab it was cloned from, and
 * tracks use through IsUseing, which OnCreate sets and OnGiveBack clears along with the active
 * state. PoolsManage calls InitPoolData and OnInstantiation once for each new instance.
 */
using UnityEngine;
//继承MonoBehavior并且继承这个类的脚本会直接转换成对象池类型
public class PoolElement : MonoBehaviour
{
    //唯一标志
    private string poolID;
    //是否正在使用
    private bool isUseing;
    //挂载的父物体
    private GameObject original;

	public bool IsUseing { get => isUseing; set => isUseing = value; }
	public GameObject Original { get => original;}
	public string PoolID { get => poolID;}

    //初始化
    public void InitPoolData(string id,GameObject original)
    {
        this.poolID = id;
        this.original = original;
    }

    /// <summary>
    /// 刚刚实例化时候调用
    /// </summary>
    public virtual void OnCreate()
    {
        isUseing = true;
        gameObject.SetActive(true);
    }

    /// <summary>
    /// 当元素归还时候调用
    /// </summary>
    public virtual void OnGiveBack()
    {
        isUseing = false;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 第一次实例化用
    /// </summary>
    public virtual void OnInstantiation(params object[] vs)
    {
    }
}
