/*
 * Loads every boss row from the table data once, when the class is first used, and indexes the
 * rows by id so that id lookups and random picks share the same data.
 */
using System.Collections.Generic;
using UnityEngine;

public class BossInfoMng
{
    //所有boss信息
    public static Dictionary<int, BossInfo> bossInfos;
    public static BossInfo[] infos;
    static BossInfoMng()
    {
        bossInfos = new Dictionary<int, BossInfo>();

        infos = TabularDataMng.GetBossInfos();
        foreach (var item in infos)
        {
            if (!bossInfos.ContainsKey(item.id))
            {
                bossInfos.Add(item.id, item);
            }
            else
            {
                // A repeated id keeps the first row in the dictionary and only logs, but the later
                // row stays in infos, so GetRandomBossInfo can still return it.
                Debug.LogError("骰子ID重复:" + item.id);
            }
        }
    }

    public static BossInfo GetRandomBossInfo() {
        return infos[Random.Range(0, infos.Length)];
    }
    

    public static BossInfo GetBossInfo(int id)
    {
        if (bossInfos.ContainsKey(id))
        {
            return bossInfos[id];
        }
        else
        {
            Debug.LogError("Boss ID 不存在:" + id);
            return null;
        }
    }


}
