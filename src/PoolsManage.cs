/*
 * Keeps pools of PoolElement instances keyed by string ID. CreatePool pre-builds num inactive
 * copies, GetElement dequeues one or instantiates a new one when the queue is empty, and GiveBack
 * requeues an element or destroys it when the queue already holds num. PoolInfos keeps each pool's
 * prefab, parent, size and init arguments so that extra instances are built the same way as the
 * first ones.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 对象池继承实现参考 AllBullet.cs
/// </summary>

public class PoolsManage : MonoBehaviour
{
    //字典的key是创建对象池时传如的id，value是一个队列，按照id组织整理队列内容
    private Dictionary<string, Queue<PoolElement>> Pools = new Dictionary<string, Queue<PoolElement>>();

    //字典的key是创建对象池时传如的id，value是一个对象池信息，记录对象池创建的物体信息
    private Dictionary<string, PoolInfo> PoolInfos = new Dictionary<string, PoolInfo>();

    //记录对象池创建的信息
    private class PoolInfo
    {
        //可以直接实例化的原始物体
        public GameObject original;
        //缓存数量
        public int num;
        //父物体
        public Transform parent;
        //自定义初始化参数
        public object[] vs;
        //初始化，构造
        public PoolInfo(int num, GameObject original, Transform parent, object[] vs)
        {
            this.original = original;
            this.num = num;
            this.parent = parent;
            this.vs = vs;
        }
    }

    /// <summary>
    /// Set in Awake, so it points at the most recently awakened PoolsManage.
    /// </summary>
    public static PoolsManage Instance;
    private void Awake()
    {
        //场景切换时会被回收
        Instance = this;
    }
    /// <summary>
    /// 是否存在对象池
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public bool IsHave(string id)
    {
        return Pools.ContainsKey(id);
    }

    /// <summary>
    /// 创建一个对象池
    /// </summary>
    /// <param name="id">对象池索引</param>
    /// <param name="element">对象池的一个元素</param>
    /// <param name="num">对象池一开始需要创建的数量</param>
    /// <param name="parent">对象池所属父物体</param>
    /// <param name="vs">可变参数</param>
    public void CreatePool(string id, GameObject element, int num, Transform parent, params object[] vs)
    {
        //将id和元素存到字典
        //检测对象池元素是否继承PoolElement脚本
        if(element.GetComponent<PoolElement>()==null)
        {
            Debug.LogError("对象池元素要继承PoolElement:" + id + "_" + element.name);
        }

        //创建对象池队列
        Queue<PoolElement> poolQueue = new Queue<PoolElement>();
        //构建num个元素存入队列
        for (int i = 0; i < num; i++)
        {
            //创建游戏对象
            GameObject obj = GameObject.Instantiate(element);

            //为obj挂载父物体
            obj.transform.SetParent(parent, false);

            //初始化
            obj.SetActive(false);

            //初始化池子数据
            PoolElement poolElement = obj.GetComponent<PoolElement>();
            // Each element records the prefab, not itself, as Original; GiveBack compares this
            // with PoolInfos to reject elements from another pool.
            poolElement.InitPoolData(id, element);

            //自定义初始化
            poolElement.OnInstantiation(vs);

            //将元素存入对象池队列
            poolQueue.Enqueue(poolElement);
        }
        //判断池子id是否已经存在
        if(Pools.ContainsKey(id))
        {
            // The elements just built for a duplicate ID are destroyed; the existing pool stays.
            Debug.LogError("对象池ID重复:" + id);
            foreach (PoolElement e in poolQueue)
            {
                Destroy(e.gameObject);
            }
            return;
        }

        //实例化一个池子信息对象
        PoolInfo _info = new PoolInfo(num, element, parent, vs);
        //保存池子信息
        PoolInfos.Add(id, _info);

        //保存对象池队列
        Pools.Add(id, poolQueue);

    }

    /// <summary>
    /// 使用某个指定ID的对象池的一个元素
    /// </summary>
    /// <param name="poolID"></param>
    /// <returns></returns>
    public GameObject GetElement(string poolID)
    {
        // An unknown ID logs an error and returns null.
        if(Pools.ContainsKey(poolID))
        {
            //获取队列
            Queue<PoolElement> queue = Pools[poolID];
            
            //判断是否可以取出
            if(queue.Count>0)
            {
                //取出
                PoolElement poolElement = queue.Dequeue();
                poolElement.OnCreate();
                return poolElement.gameObject;
            }
            //用完了可以再次实例化
            else
            {
                // Extras are built like pre-built ones but are not counted: with num 3 and four
                // taken at once, the fourth is new, and on return the first three are queued while
                // the last one back is destroyed.
                PoolInfo poolInfo = PoolInfos[poolID];
                //如果队列数量不足则额外创建该对象
                GameObject obj = GameObject.Instantiate(poolInfo.original);

                //为 obj 挂载父物体
                obj.transform.SetParent(poolInfo.parent,false);

                //初始化池子数据
                PoolElement poolElement = obj.GetComponent<PoolElement>();
                poolElement.InitPoolData(poolID, poolInfo.original);

                //自定义初始化
                poolElement.OnInstantiation(poolInfo.vs);

                //使用
                poolElement.OnCreate();

                return obj;
            }
        }
        else
        {
            Debug.LogError("对象池ID不存在:" + poolID);
            return null;
        }
    }

    /// <summary>
    /// 归还对象池元素
    /// </summary>
    /// <param name="element"></param>
    public void GiveBack(GameObject element)
    {
        //需要获取到PoolElement脚本，获取信息，归还
        PoolElement poolElement = element.GetComponent<PoolElement>();
        if(poolElement== null)
        {
            Debug.LogError("归还元素要继承PoolElement:"  + element.name);
            return;
        }

        // IsUseing is false for queued elements and for pre-built ones never taken, so returning
        // those, or returning an element twice, is refused.
        if(!poolElement.IsUseing)
        {
            Debug.LogError("重复归还:" + poolElement.PoolID);
            return;
        }
        //检测归还的对象是否有效
        PoolInfo _info = PoolInfos[poolElement.PoolID];
        if(_info.original!=poolElement.Original)
        {
            Debug.LogError("归还的元素不正确:" + poolElement.PoolID);
            return;
        }

        Queue<PoolElement> queue = Pools[poolElement.PoolID];
        //如果池子已满则销毁该对象
        if (queue.Count >= _info.num)
        {
            // Destroy is deferred to the end of the frame, so OnGiveBack below still runs on this
            // element.
            Destroy(element);
        }
        //否则归还并加入队列
        else
        {
            //加入队列
            queue.Enqueue(poolElement);
        }
        //初始化把对象池元素进行初始化
        poolElement.OnGiveBack();


    }
}
