/*
 * Static wrappers over PlayerPrefs keys for player progress. They cover experience, level, the PVP
 * win count, the win and loss streak, points, daily spending and wins, and claimed-reward flags.
 * Most getters rely on PlayerPrefs.GetInt returning 0 for a missing key. Daily spend counters and
 * the PVP win count are reset by CleanYesterday when the stored day differs from today. The daily
 * win count carries its own date instead.
 */
using System;
using UnityEngine;

public static class PlayerPrefsValue
{
    public static int GetExp()
    {
        return PlayerPrefs.GetInt("Exp");
    }

    public static void AddExP(int exp)
    {
        PlayerPrefs.SetInt("Exp", exp + GetExp());
    }

    /// 获得玩家的等级
    public static int GetPlayerGrade()
    {
        // The first read seeds level 1, so a new player never reads 0.
        if (!PlayerPrefs.HasKey("玩家等级"))
        {
            PlayerPrefs.SetInt("玩家等级", 1);
        }
        return PlayerPrefs.GetInt("玩家等级");
    }

    /// 清除PVP的胜利次数
    public static void PvpWinNumClean()
    {
        PlayerPrefs.SetInt("PveWinNum", 0);
    }

    /// 添加PVP的胜利次数
    public static void AddPvpWinNum()
    {
        if (!PlayerPrefs.HasKey("PveWinNum"))
        {
            PlayerPrefs.SetInt("PveWinNum", 0);
        }
        int num = PlayerPrefs.GetInt("PveWinNum");
        num++;
        PlayerPrefs.SetInt("PveWinNum", num);
    }

    /// 获得PVP的胜利次数
    public static int GetPvpWinNum()
    {
        return PlayerPrefs.GetInt("PveWinNum");
    }

    ///判断某任务是否已领取
    public static bool IsGetTake(int id)
    {
        return PlayerPrefs.HasKey("任务领取" + id);
    }

    /// <summary>
    /// The stored value is a streak: positive for consecutive wins, negative for losses. An
    /// opposite result resets it to 0 before adding. With 3 stored and -1 passed, the result is -1.
    /// With -2 and +1, it is 1. With 2 and +1, it is 3.
    /// </summary>
    public static void AddVictoryDefeat(int isWin)
    {
        int data = GetVictoryDefeat();
        if (data > 0 && isWin < 0)
        {
            data = 0;
        }
        else if (data < 0 && isWin > 0)
        {
            data = 0;
        }
        PlayerPrefs.SetInt("连胜数", data + isWin);
    }

    public static int GetVictoryDefeat()
    {
        return PlayerPrefs.GetInt("连胜数");
    }

    public static int GetPVPIntegral()
    {
        return PlayerPrefs.GetInt("积分");
    }

    public static void AddPVPIntegral(int jifen)
    {
        PlayerPrefs.SetInt("积分",GetPVPIntegral() + jifen);
    }

    /// 任务已领取
    public static void SetGetTake(int id)
    {
        PlayerPrefs.SetInt("任务领取" + id, 1);
    }

    /// <summary>
    /// The value is stored as "date|count". The count is returned only when the date part parses to
    /// today's midnight; otherwise it counts as 0 for today.
    /// </summary>
    public static int GetToDayWinNum()
    {
        string day = PlayerPrefs.GetString("今日胜利数");
        if (String.IsNullOrEmpty(day)){
            return 0;
        }
        DateTime date = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
        DateTime sdate = DateTime.Parse(day.GetParameter()[0]);
        if (date == sdate){
            return MyTools.ToInt(day.GetParameter()[1]);
        }
        return 0;
    }
    public static void AddToDayWinNum()
    {       
        DateTime date = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
        int num = GetToDayWinNum() + 1;
        // The first win on a new day writes today with a count of 1, because GetToDayWinNum
        // returns 0 for a stale date.
        PlayerPrefs.SetString("今日胜利数",date.ToString()+"|"+num);
    }

    public static void AddTodayGoldNum(int num)
    {
        int s = GetTodayGoldNum() + num;
        PlayerPrefs.SetInt("今日金币消耗", s);
    }

    public static int GetTodayGoldNum()
    {
        return PlayerPrefs.GetInt("今日金币消耗");
    }

    public static void AddTodayZuanShiNum(int num)
    {
        int s = GetTodayZuanShiNum() + num;
        PlayerPrefs.SetInt("今日钻石消耗", s);
    }

    public static int GetTodayZuanShiNum()
    {
        return PlayerPrefs.GetInt("今日钻石消耗");
    }

    /// 清除昨天的信息
    public static void CleanYesterday()
    {
        DateTime date = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
        // The first call only records today, leaving nothing to clear.
        if (!PlayerPrefs.HasKey("今天时间"))
        {
            PlayerPrefs.SetString("今天时间", date.ToString());
            return;
        }
        // Any different stored day, earlier or later, triggers the reset.
        if (DateTime.Parse(PlayerPrefs.GetString("今天时间")) != date)
        {          
            PlayerPrefs.DeleteKey("今日金币消耗");
            PlayerPrefs.DeleteKey("今日钻石消耗");
            PvpWinNumClean();//每日第一场胜利奖励
            PlayerPrefs.SetString("今天时间", date.ToString());
        }
    }

    /// 判断玩家等级奖励是否领取
    public static bool GetGradEaward(int id)
    {
        // Any nonzero stored value counts as claimed. SetGradEaward writes 1.
        int num = PlayerPrefs.GetInt("等级奖励" + id);
        if (num == 0)
        {
            return false;
        }
        return true;
    }

    public static void SetGradEaward(int id)
    {
        PlayerPrefs.SetInt("等级奖励" + id, 1);
    }
}
