/*
 * Keeps the player's save data in an XML file under Application.persistentDataPath, seeded on
 * first run from a Resources text asset, and exposes static getters and setters over its nodes.
 * The static constructor loads the document and caches the Root node before any member runs, so
 * every method works on one shared in-memory XmlDocument. Each setter edits nodes or attributes
 * and then calls Save, which writes the whole document back to the same path. Owned dice are the
 * exception: they live only in an in-memory dictionary that SetOwnDice refills and nothing here
 * writes to the XML.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using System.IO;
using System.Linq;

public static class ConfigMng
{
    //缓存一份Dictionary
    private static Dictionary<int, DiceConfigInfo> ownDiceInfos = new Dictionary<int, DiceConfigInfo>();
    public static Dictionary<int, DiceConfigInfo> OwnDiceInfos { get => ownDiceInfos; }

    private static XmlDocument Config = new XmlDocument();        // XML资源
    private static XmlNode RootNode;//根节点

    /// <summary>
    /// Both the first-run copy and every Save use this one file, so changes made through this class
    /// survive restarts.
    /// </summary>
    static string path = Application.persistentDataPath + "/Cofnig3.XML";

    static ConfigMng()
    {
        // The bundled config is copied only when no save exists yet; after that the file on disk,
        // with the player's edits, takes precedence over the asset.
        if (!File.Exists(path))
        {
            TextAsset textAsset = Resources.Load<TextAsset>("配置表/Config");
            File.WriteAllText(path, textAsset.text);
        }
        // Every later lookup goes through RootNode, so the file must have a top-level Root
        // element.
        Config.Load(path);
        RootNode = Config.SelectSingleNode("Root");
    }

    /// <summary>
    /// 根据品质获取初始等级
    /// </summary>
    /// <param name="equality"></param>
    /// <returns></returns>
    static int GetInitialGrade(DiceDasics.Equality equality)
    {
        // Quality maps to odd starting levels: common 1, rare 3, epic 5, legend 7; any other value
        // logs an error and falls back to 1.
        switch (equality)
        {
            case DiceDasics.Equality.common:
                return 1;
            case DiceDasics.Equality.rare:
                return 3;
            case DiceDasics.Equality.epic:
                return 5;
            case DiceDasics.Equality.legend:
                return 7;
            default:
                Debug.LogError("骰子品质错误:" + equality);
                return 1;
        }
    }

    /// <summary>
    /// 获取玩家骰子队伍
    /// </summary>
    /// <returns></returns>
    public static int[][] GetDiceItems()
    {
        // Three fixed teams, read from attributes team1, team2 and team3 of one node; each
        // attribute string becomes an int array through MyTools.GetParameterToInt.
        int[][] AllTeamIds = new int[3][];

        XmlNode GroupNode = RootNode.SelectSingleNode("骰子预设组合");
        AllTeamIds[0] = MyTools.GetParameterToInt(GroupNode.Attributes["team1"].Value);
        AllTeamIds[1] = MyTools.GetParameterToInt(GroupNode.Attributes["team2"].Value);
        AllTeamIds[2] = MyTools.GetParameterToInt(GroupNode.Attributes["team3"].Value);
        return AllTeamIds;
    }

    /// <summary>
    /// 设置队伍骰子
    /// </summary>
    /// <param name="team"></param>
    public static void SetTeamDate(int[] team, int indexTeam)
    {
        // indexTeam is zero-based: 0 writes team1, so 0 to 2 match the three attributes
        // GetDiceItems reads.
        string tea = "team" + (indexTeam + 1);
        XmlNode GroupNode = RootNode.SelectSingleNode("骰子预设组合");
        string parameter = "";
        // Ids are folded into one string with MyTools.AddParameter, starting from empty, in the
        // array's order.
        foreach (var item in team)
        {
            parameter = MyTools.AddParameter(parameter, item.ToString());
        }
        GroupNode.Attributes[tea].Value = parameter;
        Save();
    }

    /// <summary>
    /// 获取所有已有骰子info
    /// </summary>
    /// <returns></returns>
    public static DiceConfigInfo[] GetHaveDices()
    {
        // Returns a new array of the values in the dictionary's enumeration order; it is empty
        // until SetOwnDice has stored an owned entry.
        return ownDiceInfos.Values.ToArray();
    }

    /// <summary>
    /// 已有骰子: filled from the server's dice list where it arrives (getUserBlock), id and level of each owned one
    /// </summary>
    public static void SetOwnDice(DiceInfoForNetwork[] dices)
    {
        // Full replace: entries from an earlier call are dropped even if they are missing from the
        // new list.
        ownDiceInfos.Clear();
        foreach (var item in dices)
        {
            // Entries with is_have equal to 0 are skipped; a repeated block_number overwrites the
            // earlier entry.
            if (item.is_have != 0)
            {
                ownDiceInfos[item.block_number] = new DiceConfigInfo { id = item.block_number, goldGrade = item.level };
            }
        }
    }

    /// <summary>
    /// 获取玩家名字
    /// </summary>
    /// <returns></returns>
    public static string GetPlayerName()
    {
        return RootNode.SelectSingleNode("Player").Attributes["名字"].Value;
    }

    /// <summary>
    /// 获取已有箱子
    /// </summary>
    /// <param name="index">箱子序号</param>
    /// <returns></returns>
    public static TreasureBoxInfo GetOwnBox(int index)
    {
        // Nodes come back in the order SaveBox appended them, so index 0 is the oldest stored box.
        XmlNodeList boxNodes = RootNode.SelectNodes("已有宝箱/宝箱");
        if (index >= boxNodes.Count)
        {
            return null;
        }
        XmlNode node = boxNodes[index];
        TreasureBoxInfo boxInfo = new TreasureBoxInfo();
        // Parses the text SaveBox wrote with DateTime.Now.ToString(); writing and parsing both use
        // the current culture.
        DateTime finalTime = DateTime.Parse(node.Attributes["时间"].Value);
        int id = MyTools.ToInt(node.Attributes["类型"].Value);
        boxInfo.finalTime = finalTime;
        boxInfo.id = id;
        return boxInfo;
    }

    /// <summary>
    /// 删除已有箱子
    /// </summary>
    /// <param name="index"></param>
    public static void RemoveOwnBox(int index)
    {
        // Indices 0 to 3 address the stored boxes, matching SaveBox's limit of four; 9 instead
        // deducts 40 from the PVE碎片 count; any other index changes nothing but still saves.
        if (index == 0 || index == 1 || index == 2 || index == 3)
        {
            XmlNodeList boxNodes = RootNode.SelectNodes("已有宝箱/宝箱");
            XmlNode FatherNode = RootNode.SelectSingleNode("已有宝箱");
            FatherNode.RemoveChild(boxNodes[index]);
        }
        else if (index == 9)//在pve
        {
            XmlNode FatherNode = RootNode.SelectSingleNode("宝箱碎片");
            int num = MyTools.ToInt(FatherNode.Attributes["PVE碎片"].Value);
            num -= 40;
            FatherNode.Attributes["PVE碎片"].Value = num.ToString();
        }
        Save();
    }

    /// <summary>
    /// 存储箱子
    /// </summary>
    /// <param name="id">箱子id</param>
    public static bool SaveBox(int id)
    {
        XmlNode FatherNode = RootNode.SelectSingleNode("已有宝箱");//已有宝箱
        // Counts every child node of the box container; at four or more it returns false without
        // touching the file.
        if (FatherNode.ChildNodes.Count >= 4)
        {
            //存满啦
            return false;
        }
        XmlNode xmlNode = Config.CreateNode(XmlNodeType.Element, "宝箱", "");
        XmlAttribute idAttribute = Config.CreateAttribute("类型");
        idAttribute.Value = id.ToString();
        XmlAttribute timeAttribute = Config.CreateAttribute("时间");
        // The creation time is stored here and returned later by GetOwnBox as finalTime.
        timeAttribute.Value = DateTime.Now.ToString();
        xmlNode.Attributes.Append(idAttribute);
        xmlNode.Attributes.Append(timeAttribute);
        FatherNode.AppendChild(xmlNode);
        Save();
        return true;
    }

    /// <summary>
    /// 设置金币数
    /// </summary>
    /// <param name="num"></param>
    public static void SetGold(int num)
    {
        // Replaces the stored value outright rather than adding to it.
        RootNode.SelectSingleNode("Player").Attributes["金币"].Value = num.ToString();
        Save();
    }

    //存储
    public static void Save()
    {
        // Writes the entire document each time, so every setter costs one full file write.
        Config.Save(path);
    }
}
/// <summary>
/// Box record built by GetOwnBox: its type id and the time stored when SaveBox created it.
/// </summary>
public class TreasureBoxInfo
{
    public DateTime finalTime;
    public int id;
}
/// <summary>
/// Owned dice entry built by SetOwnDice from a DiceInfoForNetwork's block_number and level.
/// </summary>
public class DiceConfigInfo
{
    public int id;//配置表id
    public int goldGrade;//等级
}
