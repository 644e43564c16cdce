/*
 * Loads the dice configuration tables once, in a static constructor, and joins the rows that share
 * an id into one DiceInfo per dice. Each DiceInfo is stored by id and also sorted into one of four
 * rarity lists. DiceInfo derives a dice's attack, attack speed and skill values by adding its base
 * row, a gold-level bonus and an SP-level bonus. The gold level is the cached player level clamped
 * to a range that depends on rarity, and SPGradeInfoTable supplies the SP bonus for grades 1 to 5.
 * A dice's sprites are loaded on first request and kept until ResourceUnload is called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

/// <summary>
/// 骰子列表管理器
/// </summary>
public class DiceInfoMng
{
    /// <summary>
    /// 普通品质骰子ID
    /// </summary>
    public static List<DiceInfo> ordinary = new List<DiceInfo>();
    
    /// <summary>
    /// 稀少品质骰子ID
    /// </summary>
    public static List<DiceInfo> rare = new List<DiceInfo>();
    
    /// <summary>
    /// 史诗品质骰子ID
    /// </summary>
    public static List<DiceInfo> epic = new List<DiceInfo>();
    
    /// <summary>
    /// 传说品质骰子ID
    /// </summary>
    public static List<DiceInfo> legend = new List<DiceInfo>();

    /// <summary>
    /// 骰子数值 key：ID
    /// </summary>
    static Dictionary<int, DiceInfo> diceInfos = new Dictionary<int, DiceInfo>();
    
    /// <summary>
    /// 基础的骰子数值
    /// </summary>
    public static Dictionary<int, DiceDasics> diceDasicss = new Dictionary<int, DiceDasics>();

    /// <summary>
    /// sp数值
    /// </summary>
    public static Dictionary<int, SPGradeInfoTable> sPGrades = new Dictionary<int, SPGradeInfoTable>();
    
    ///ATK数值增幅
    public static Dictionary<int, GoldATKInfo> goldATKInfos = new Dictionary<int, GoldATKInfo>();
    
    ///数值增幅
    public static Dictionary<int, GoldSpeedInfo> goldSpeedInfos = new Dictionary<int, GoldSpeedInfo>();
    
    ///数值增幅
    public static Dictionary<int, GoldSkillInfo> goldSkillInfo = new Dictionary<int, GoldSkillInfo>();
    
    /// <summary>
    /// 所有骰子右边栏数据
    /// </summary>
    public static GoldGradeInfo[] goldGradeInfos;
    /// <summary>
    /// Raw SP rows kept from the constructor; the same rows are also indexed by id in sPGrades.
    /// </summary>
    static SPGradeInfoTable[] sps;
    /// <summary>
    /// Returns the same dictionary instance the manager fills, not a copy.
    /// </summary>
    public static Dictionary<int, DiceInfo> DiceInfos => diceInfos;

    /// <summary>
    /// Runs once, before the first use of any static member, and reads every table here. If any
    /// step throws, the type fails to initialise and every later access to DiceInfoMng throws
    /// TypeInitializationException.
    /// </summary>
    static DiceInfoMng()
    {
        //sp表
         sps = TabularDataMng.GetSPGrades();
        //骰子数值基础表
        DiceDasics[] diceDasicss = TabularDataMng.GetDsiceDasics();//骰子数值
        GoldATKInfo[] goldATKInfos = TabularDataMng.GetGoldATKInfos(); //ATK金币数值
        GoldSpeedInfo[] goldSpeedInfos = TabularDataMng.GetGoldSpeedInfos(); //速度金币数值
        GoldSkillInfo[] goldSkillInfos = TabularDataMng.GetGoldSkillInfo(); //技能金币数值
        GunTextInfo[] gunTextInfos = TabularDataMng.GunTextInfo(); //Text文本
        // Kept as an array rather than indexed by id; GetGoldConsume hands the whole array to
        // GoldGradeInfo.GetConsume.
        goldGradeInfos = TabularDataMng.GetGoldGradeInfo(); //骰子升级消耗
        //放到合集里
        Dictionary<int, GunTextInfo> gunTextDictionary = new Dictionary<int, GunTextInfo>();//Text文本key：ID
        // Dictionary.Add throws on a repeated key, so each table must hold unique ids for the
        // constructor to finish.
        foreach (var e in gunTextInfos)
        {
            gunTextDictionary.Add(e.id, e);
        }
        
        foreach (var e in goldSkillInfos)
        {
            DiceInfoMng.goldSkillInfo.Add(e.id, e);
        }
  
        foreach (var e in goldSpeedInfos)
        {
            DiceInfoMng.goldSpeedInfos.Add(e.id, e);
        }
        foreach (var e in goldATKInfos)
        {
            DiceInfoMng.goldATKInfos.Add(e.id, e);
        }

        // The local array diceDasicss hides the static dictionary of the same name, so the static
        // one is reached through the class name here. The joining loop below iterates the local
        // array.
        foreach (var e in diceDasicss)
        {
            DiceInfoMng.diceDasicss.Add(e.id, e);
        }
      

        foreach (var e in sps)
        {
            sPGrades.Add(e.id, e);

        }
        
        // Builds one DiceInfo per base row. Every other table is looked up with the base row's id
        // through the indexer, which throws KeyNotFoundException if that table has no row for it.
        // Every table must therefore cover every base id.
        foreach (var e in diceDasicss)
        {
            DiceInfo diceInfo = new DiceInfo();//骰子某个的数值
            diceInfo.gunText = gunTextDictionary[e.id].GetText();
            // Type.GetType returns null when the name in code cannot be resolved, so diceType ends
            // up null rather than failing here.
            diceInfo.diceType= Type.GetType(e.code);
            diceInfo.sPGradeInfoTable = sPGrades[e.id];
            diceInfo.diceDasicss = e;
            diceInfo.goldATKInfo = DiceInfoMng.goldATKInfos[e.id];
            diceInfo.goldSpeedInfo = DiceInfoMng.goldSpeedInfos[e.id];
            diceInfo.goldSkillInfo = DiceInfoMng.goldSkillInfo[e.id];
            diceInfo.diceType = Type.GetType(e.code);
            // id reads diceDasicss.id, so it only works once diceDasicss has been assigned above.
            if (!diceInfos.ContainsKey(diceInfo.id))
            {
                diceInfos.Add(diceInfo.id,diceInfo);
            }
            else
            {
                Debug.LogError("骰子ID重复:"+diceInfo.id);
            }

            // Dice are added in base-table order, so each rarity list keeps that order.
            DiceoQualityInit(diceInfo);
        }
    }

    /// <summary>
    /// 获取升级消耗
    /// </summary>
    public static GoldGradeInfo.Consume GetGoldConsume(int id)
    {
        // The lookup by id happens inside GoldGradeInfo.GetConsume, over the whole upgrade table.
        return GoldGradeInfo.GetConsume(id, goldGradeInfos);
    }

    /// <summary>
    /// 骰子品质初始化
    /// </summary>
    static void DiceoQualityInit(DiceInfo diceInfo)
    {
        // rarity is the raw table integer cast to the enum. A value matching none of the four
        // cases leaves the dice out of every rarity list, though it stays in diceInfos.
        switch (diceInfo.rarity)
        {
            case DiceDasics.Equality.common:
                ordinary.Add(diceInfo);
                break;
            case DiceDasics.Equality.rare:
                rare.Add(diceInfo);
                break;
            case DiceDasics.Equality.epic:
                epic.Add(diceInfo);
                break;
            case DiceDasics.Equality.legend:
                legend.Add(diceInfo);
                break;
        }
    }
    /// <summary>
    /// 根据ID查找骰子信息
    /// </summary>
    /// <returns></returns>
    public static DiceInfo GetDiceInfo(int id)
    {
        // An unknown id logs an error and returns null, so callers must check for null. IsHaveDice
        // is the check that does not log.
        if (diceInfos.ContainsKey(id))
        {
            return diceInfos[id];
        }
        Debug.LogError("本地不存在骰子ID:"+id);
        return null;
    }

    /// <summary>
    /// 骰子是否存在
    /// </summary>
    /// <param name="id">id</param>
    /// <returns>true:存在</returns>
    public static bool IsHaveDice(int id)
    {
        return diceInfos.ContainsKey(id);
    }

    /// <summary>
    /// 获取骰子数值合集
    /// </summary>
    public static List<DiceInfo> GetDiceInfos()
    {
        // ToList builds a new list on each call, so callers can reorder or change it without
        // touching diceInfos. The order follows the dictionary's enumeration.
        return diceInfos.Values.ToList<DiceInfo>();
    }
}

/// <summary>
/// 骰子表数值 构造
/// </summary>
public class DiceInfo
{
    ///Text文本
    public string[] gunText;
    
    /// <summary>
    /// 骰子ID
    /// </summary>
    public int id
    {
        // These properties read through to the base row at call time, so diceDasicss must be set
        // before any of them is used.
        get { return diceDasicss.id; }
    }
    /// <summary>
    /// 骰子品质
    /// </summary>
    public DiceDasics.Equality rarity
    {
        get { return (DiceDasics.Equality)diceDasicss.rarity; }
    }
    /// <summary>
    /// 普通攻击效果
    /// </summary>
    public string attack_effect
    {
        get { return diceDasicss.attack_effect; }
    }
    /// <summary>
    /// 目标
    /// </summary>
    public int target
    {
        get { return diceDasicss.target; }
    }

    /// <summary>
    /// 骰子名字
    /// </summary>
    public string name
    {
        get { return diceDasicss.name; }
    }
    
    /// <summary>
    /// 技能描述文本数值
    /// </summary>
    public string[] skill_txt
    {
        // Calls MyTools.GetParameter on the raw skill_txt on every read; nothing is cached.
        get { return MyTools.GetParameter(diceDasicss.skill_txt);}
    }
    /// <summary>
    /// 骰子描述文本
    /// </summary>
    public string txt
    {
        get { return diceDasicss.txt; }
    }
    
    /// <summary>
    /// 骰子脚本
    /// </summary>
    public Type diceType;
    /// <summary>
    /// 骰子基础表
    /// </summary>
    public DiceDasics diceDasicss;
    /// <summary>
    /// sp数据
    /// </summary>
    public SPGradeInfoTable sPGradeInfoTable;
    /// <summary>
    /// ATK增幅
    /// </summary>
    public GoldATKInfo goldATKInfo;
    /// <summary>
    /// 速度增幅
    /// </summary>
    public GoldSpeedInfo goldSpeedInfo;
    /// <summary>
    /// 技能增幅
    /// </summary>
    public GoldSkillInfo goldSkillInfo;
    /// <summary>
    /// 金币等级
    /// </summary>
    public int goldGrade => Mathf.Clamp(GameInfo.cacheData.GetLevel(id),GetInitLevel(),15);
    
    /// <summary>
    /// 骰子贴图
    /// </summary>
    private Sprite diceTexture;
    
    /// <summary>
    /// 骰子缩略图
    /// </summary>
    private Sprite thumbnail;
    
    /// <summary>
    /// 技能1图片
    /// </summary>
    private Sprite skill1Img;
    
    /// <summary>
    /// 技能2图片
    /// </summary>
    private Sprite skill2Img;
    
    /// <summary>
    /// 子弹图标
    /// </summary>
    private Sprite bulletSprite;

    /// <summary>
    /// 是否初始化过 防止二次初始化
    /// </summary>
    private bool IsInit = false;

    /// <summary>
    /// 获取攻击力
    /// {基础攻击力}+{金币增幅}+{SP增幅}
    /// </summary>
    public int GetATK(int spGrade)
    {
        //基础
        int basics = diceDasicss.aggressivity;
        //金币
        var gold = goldATKInfo.GetGggressivity(goldGrade);
        //SP
        var sp = sPGradeInfoTable.GetSpAtk(spGrade);
        // Example: aggressivity 100, a gold bonus of 20 and an SP grade 3 bonus of 15 give 135,
        // while SP grade 1 adds 0. The gold bonus uses goldGrade, which is the cached level
        // clamped between GetInitLevel() and 15. A rare dice with cached level 1 is therefore
        // valued at level 3, and one with level 20 at level 15.
        return basics + gold + sp;
    }

    /// <summary>
    /// 获取速度
    /// {基础速度}+{金币增幅}+{SP增幅}
    /// </summary>
    /// <param name="spGrade"></param>
    /// <returns></returns>
    public float GetATKSpeed(int spGrade)
    {
        // Same three-part sum as GetATK, in floats: the base attack_speed, the gold bonus at
        // goldGrade and the SP bonus at spGrade.
        var basics = diceDasicss.attack_speed;
        var gold = goldSpeedInfo.GetSpeed(goldGrade);
        var sp = sPGradeInfoTable.GetSpSpeed(spGrade);
        return basics + gold + sp;
    }

    /// <summary>
    /// Adds the base, gold and SP skill arrays element by element. The result has the base array's
    /// length, so the gold and SP arrays need at least that many entries or the loop throws
    /// IndexOutOfRangeException.
    /// </summary>
    public float[] GetSkill(int spGrade)
    {
        float[] basics = diceDasicss.GetSkill();
        float[] gold = goldSkillInfo.GetSkill(goldGrade);
        // At SP grade 1 this is an all-zero array, so the sum reduces to base plus gold.
        float[] sp = sPGradeInfoTable.GetSkill(spGrade);
        float[] skill = new float[basics.Length];
        // Example: base {10, 0.2}, gold {2, 0.05} and SP {5, 0} give {17, 0.25}.
        for (int i = 0; i < basics.Length; i++)
        {
            skill[i] = basics[i] + gold[i] + sp[i];
        }
        return skill;
    }
    /// <summary>
    /// 获取初始化等级
    /// </summary>
    public int GetInitLevel()
    {
        // Also the lower bound of goldGrade: common 1, rare 3, epic 5, legend 7. A dice of higher
        // rarity therefore starts at a higher gold level.
        switch (rarity)
        {
            case DiceDasics.Equality.common:
                return 1;
            case DiceDasics.Equality.rare:
                return 3;
            case DiceDasics.Equality.epic:
                return 5;
            case DiceDasics.Equality.legend:
                return 7;
            // An unmapped rarity logs an error and falls through to 7, the same value as legend.
            default:
                Debug.LogError("该枚举没有对应case:"+rarity);
                break;
        }
        return 7;
    }

    /// <summary>
    /// 获取骰子品质,string类型
    /// </summary>
    /// <returns></returns>
    public string GetRarity()
    {
        // Display text for the rarity. Unmapped values log an error and return an empty string.
        switch (rarity)
        {
            case DiceDasics.Equality.common:
                return "普通";
            case DiceDasics.Equality.rare:
                return "稀有";
            case DiceDasics.Equality.epic:
                return "史诗";
            case DiceDasics.Equality.legend:
                return "传说";
            default:
                Debug.LogError("该枚举没有对应case:"+rarity);
                break;
        }
        return "";
    }

    /// <summary>
    /// 获取目标类型
    /// </summary>
    public string GetTargetString()
    {
        // Maps the table's target codes 0 to 3 to display text. Any other code logs an error and
        // returns an empty string.
        switch (target)
        {
            case 0:
                return "---";
            case 1:
                return "前边";
            case 2:
                return "随机";
            case 3:
                return "强敌";
            default:
                Debug.LogError("骰子目标错误："+target);
                return "";
        }
    }
    
    /// <summary>
    /// 加载资源
    /// </summary>
    public void ResourceLoad()
    {
        // Makes the five sprites load once per load/unload cycle. IsInit is set before loading, so
        // a sprite that fails to load is not retried on later calls until ResourceUnload resets
        // the flag.
        if (IsInit)
        {
            return;
        }
        IsInit = true;
        // dice_attribute_icon is split by MyTools.GetParameter, and its first two entries name the
        // two skill images. Fewer than two entries throws here.
        skill1Img = Resources.Load<Sprite>("骰子/技能图片/"+MyTools.GetParameter(diceDasicss.dice_attribute_icon)[0]);
        skill2Img = Resources.Load<Sprite>("骰子/技能图片/"+MyTools.GetParameter(diceDasicss.dice_attribute_icon)[1]);
        diceTexture = Resources.Load<Sprite>("骰子/骰子图片/"+diceDasicss.dice_icon);
        thumbnail = Resources.Load<Sprite>("骰子/骰子缩略图/"+diceDasicss.in_the_game_dice_icon);
        bulletSprite = Resources.Load<Sprite>("子弹/子弹图片/"+diceDasicss.bullet_icon);
        // A Unity object converts to false when null or missing, so these checks catch failed
        // loads. Each check only logs, and the field stays null for its getter to return.
        if (!diceTexture)
        {
            Debug.LogError("图片未找打 骰子/骰子图片/"+diceDasicss.dice_icon);
        }
        if (!thumbnail)
        {
            Debug.LogError("图片未找打 骰子/骰子缩略图/"+diceDasicss.in_the_game_dice_icon);
        }
        if (!skill1Img)
        {
            Debug.LogError("图片未找打 骰子/技能图片/"+MyTools.GetParameter(diceDasicss.dice_attribute_icon)[0]);
        }
        if (!skill2Img)
        {
            Debug.LogError("图片未找打 骰子/技能图片/"+MyTools.GetParameter(diceDasicss.dice_attribute_icon)[1]);
        }
    }
    
    /// <summary>
    /// 释放骰子资源
    /// </summary>
    public void ResourceUnload()
    {
        IsInit = false;
        // All five are unloaded; the next ResourceLoad reloads them.
        Resources.UnloadAsset(diceTexture);//卸载
        Resources.UnloadAsset(thumbnail);//卸载
        Resources.UnloadAsset(skill1Img);//卸载
        Resources.UnloadAsset(skill2Img);//卸载
        Resources.UnloadAsset(bulletSprite);//卸载
    }

    /// <summary>
    /// 获取子弹图片
    /// </summary>
    public Sprite GetBulletSprite()
    {
        // Every sprite getter calls ResourceLoad first, so the first request for any one sprite
        // loads all five.
        ResourceLoad();
        return bulletSprite;
    }
    
    /// <summary>
    /// 获取技能1图片
    /// </summary>
    public Sprite Getskill1Sprite()
    {
        ResourceLoad();
        return skill1Img;
    }
    /// <summary>
    /// 获取技能 2 的图片
    /// </summary>
    public Sprite Getskill2Sprite()
    {
        ResourceLoad();
        return skill2Img;
    }

    /// <summary>
    /// 获取骰子贴图
    /// </summary>
    public Sprite GetDiceSprite()
    {
        ResourceLoad();
        return diceTexture;
    }
    /// <summary>
    /// 获取缩略图
    /// </summary>
    public Sprite GetThumbnail()
    {
        ResourceLoad();
        return thumbnail;
    }
}


/// <summary>
/// 骰子SP增幅数据
/// </summary>
public class SPGradeInfoTable
{
    /// <summary>
    /// ID
    /// </summary>
    public int id;
    
    /// <summary>
    /// 名字
    /// </summary>
    public string name;
    
    /// <summary>
    /// lv2攻击力
    /// </summary>
    public int aggressivity_2; 
    /// <summary>
    /// lv3攻击力
    /// </summary>
    public int aggressivity_3;
    /// <summary>
    /// lv4攻击力
    /// </summary>
    public int aggressivity_4;

    /// <summary>
    /// lv5攻击力
    /// </summary>
    public int aggressivity_5;
    
    /// <summary>
    /// lv2攻速
    /// </summary> 
    public float attack_speed_2;
    /// <summary>
    /// lv3攻速
    /// </summary> 
    public float attack_speed_3;
    /// <summary>
    /// lv4攻速
    /// </summary> 
    public float attack_speed_4;
    /// <summary>
    /// lv5攻速
    /// </summary> 
    public float attack_speed_5;
    
    /// <summary>
    /// lv2技能增幅 格式:特效编号_属性_数值
    /// </summary> 
    public string skill_2;
    /// <summary>
    /// lv3技能增幅 格式:特效编号_属性_数值
    /// </summary>
    public string skill_3;
    /// <summary>
    /// lv4技能增幅 格式:特效编号_属性_数值
    /// </summary>
    public string skill_4;
    /// <summary>
    /// lv5技能增幅 格式:特效编号_属性_数值
    /// </summary>
    public string skill_5;

    /// <summary>
    /// 获取ATK的增量
    /// </summary>
    /// <param name="grade">sp等级</param>
    public int GetSpAtk(int grade)
    {
        // SP grade 1 is the base level and adds nothing, and grades 2 to 5 read the matching
        // column. Any other grade logs an error and adds 0.
        switch (grade)
        {
            case 1:
                return 0;
            case 2:
                return aggressivity_2;
            case 3:
                return aggressivity_3;
            case 4:
                return aggressivity_4;
            case 5:
                return aggressivity_5;
            default:
                Debug.LogError("获取SP攻击力增量出错："+grade);
                break;
        }

        return 0;
    }

    /// <summary>
    /// 获取攻速增量
    /// </summary>
    /// <param name="grade"></param>
    public float GetSpSpeed(int grade)
    {
        // Same grade mapping as GetSpAtk, applied to the attack-speed columns.
        switch (grade)
        {
            case 1:
                return 0;
            case 2:
                return attack_speed_2;
            case 3:
                return attack_speed_3;
            case 4:
                return attack_speed_4;
            case 5:
                return attack_speed_5;
            default:
                Debug.LogError("获取sp攻速增量出错："+grade);
                break;
        }
        return 0;
    }
    
    /// <summary>
    /// 获取技能增幅
    /// </summary>
    /// <param name="grade">技能增幅类型</param>
    /// <returns></returns>
    public float[] GetSkill(int grade)
    {
        // Grades 2 to 5 parse the matching skill string into floats. Grade 1 and invalid grades
        // return GetNullFloat's zero array, so they add nothing to the caller's element-wise sum.
        switch (grade)
        {
            case 1:
                return GetNullFloat();
            case 2:
                return MyTools.GetParameterToFloat(skill_2);
            case 3:
                return MyTools.GetParameterToFloat(skill_3);
            case 4:
                return MyTools.GetParameterToFloat(skill_4);
            case 5:
                return MyTools.GetParameterToFloat(skill_5);
            default:
                Debug.LogError("获取技能数值增量："+grade);
                break;
        }

        return GetNullFloat();
    }

    /// <summary>
    /// 返回长度与技能增幅长度相同的全零float数组
    /// </summary>
    /// <returns></returns>
    float[] GetNullFloat()
    {
        // Array length is the number of values in skill_2.
        return new float[MyTools.GetParameter(skill_2).Length];
    }
}
