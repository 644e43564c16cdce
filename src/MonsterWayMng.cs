/*
 * A scene singleton holding the MonsterWay list that spawns draw from. In endless mode the routes
 * come from the hierarchy: each child of this object is a route set, each of its children is a
 * way, and each of their children is a path point. Awake loads set 0.
 */
using System.Collections.Generic;
using UnityEngine;

public class MonsterWayMng : MonoBehaviour
{
    public List<MonsterWay> monsterWays = new List<MonsterWay>();

    //是否是无尽模式
    public bool isEndMode;

    public static MonsterWayMng Instance;

    private void Awake()
    {
        Instance = this;

        if (isEndMode)
        {
            ChangeWays(0);
        }
    }

    /// <summary>
    /// 更改怪物行走路线,无尽模式好用
    /// </summary>
    public void ChangeWays(int index) {
        if (!isEndMode) {
            Debug.LogError("不是无尽模式");
            return;
        }

        Transform[] ways = MyTools.GetChildren(this.transform);
        // An out-of-range index is clamped to the first or last set; for example, index 5 with 3
        // sets uses set 2.
        index = Mathf.Clamp(index, 0, ways.Length-1);
        Transform[] waysPath = MyTools.GetChildren(ways[index]);

        ChangeWays(waysPath);
    }

    /// <summary>
    /// 更改怪物行走路线,无尽模式好用
    /// </summary>
    public void ChangeWays(Transform[] ways) {
        // ChangeWays replaces the whole list, while SetWays below appends without clearing.
        monsterWays.Clear();

        foreach (var item in ways)
        {
            Transform[] paths = MyTools.GetChildren(item);
            monsterWays.Add(MonsterWay.GetMonsterWay(paths));
        }
    }

    /// <summary>
    /// 设置路线,无尽模式设置用
    /// </summary>
    /// <param name="ways"></param>
    public void SetWays(WayInfo[] ways)
    {
        foreach (var item in ways)
        {
            monsterWays.Add(new MonsterWay(item.poss));
        }
    }

    public MonsterWay GetRandomWay() {
        // The integer Random.Range excludes its upper bound, so every way can be chosen; an empty
        // list throws.
        return monsterWays[Random.Range(0,monsterWays.Count)];
    }

    

}
