/*
 * Static entry point to the game's CSV tables: each getter passes a table path to
 * ExcelData.ReadCSV and returns the rows as an array of the matching type. Only the PVE rounds,
 * player grade rewards and PVP score rewards are kept in static fields after their first read;
 * every other getter calls ReadCSV again on each call.
 */
using UnityEngine;

public static class TabularDataMng {
	/// <summary>
	/// Null until its getter first runs; the cached array is then the same object for every caller,
	/// so changing an element changes it for all later callers.
	/// </summary>
	private static Round[] rounds;
	private static GradeInfo[] gradeInfos;
	private static PVPIntegral[] pVPIntegrals;
	/// <summary>
	/// 获得PVE回合信息
	/// </summary>
	/// <returns></returns>
	public static Round[] GetPVERounds() {
		if (rounds==null) {
			rounds = ExcelData.ReadCSV<Round>("配置表/怪物刷新");
		}
		return rounds;
	}
	/// <summary>
	/// 获得PVP回合信息
	/// </summary>
	/// <returns></returns>
	public static PVPAppearInfo[] GetPVPRounds() {
		// Not cached, unlike GetPVERounds, so repeated calls repeat the read.
		return ExcelData.ReadCSV<PVPAppearInfo>("配置表/怪物血量等级_PVP");
	}
	/// <summary>
	/// 获得boss信息
	/// </summary>
	/// <returns></returns>
	public static BossInfo[] GetBossInfos() {
		return ExcelData.ReadCSV<BossInfo>("配置表/boss怪物明细");
	}
	/// <summary>
	/// 获得骰子特性
	/// </summary>
	/// <returns></returns>
	public static SPGradeInfoTable[] GetSPGrades() {
		return ExcelData.ReadCSV<SPGradeInfoTable>("配置表/骰子关卡内升级_SP");
	}
	
	/// <summary>
	/// 读取骰子基础信息
	/// </summary>
	/// <returns></returns>
	public static DiceDasics[] GetDsiceDasics() {
		return ExcelData.ReadCSV<DiceDasics>("配置表/骰子明细");
	}

	/// <summary>
	/// 获得骰子攻击力的配置
	/// </summary>
	/// <returns></returns>
	public static GoldATKInfo[] GetGoldATKInfos() {
		return ExcelData.ReadCSV<GoldATKInfo>("配置表/骰子攻击力升级_金币");
	}
	/// <summary>
	/// 获得骰子攻击速度的配置
	/// </summary>
	/// <returns></returns>
	public static GoldSpeedInfo[] GetGoldSpeedInfos() {
		return ExcelData.ReadCSV<GoldSpeedInfo>("配置表/骰子攻速升级_金币");
	}
	/// <summary>
	/// 获得骰子技能的配置
	/// </summary>
	/// <returns></returns>
	public static GoldSkillInfo[] GetGoldSkillInfo() {
		return ExcelData.ReadCSV<GoldSkillInfo>("配置表/骰子技能升级_金币");
	}
	/// <summary>
	/// 宝箱配置
	/// </summary>
	/// <returns></returns>
	public static TreasureBox[] GetTreasureBox() {
		return ExcelData.ReadCSV<TreasureBox>("配置表/宝箱明细");
	}
	/// <summary>
	/// 骰子各种升级所获得经验
	/// </summary>
	/// <returns></returns>
	public static GoldGradeInfo[] GetGoldGradeInfo() {
		return ExcelData.ReadCSV<GoldGradeInfo>("配置表/骰子升级所消耗材料金币");
	}
	/// <summary>
	/// 读取任务表
	/// </summary>
	/// <returns></returns>
	public static TaskInfo[] GetTaskInfo() {
		// GetTaskInfo and GetTodayTaskInfo share the TaskInfo row type but read different tables.
		return ExcelData.ReadCSV<TaskInfo>("配置表/成就任务");
	}

	/// <summary>
	/// 获取每日任务库
	/// </summary>
	/// <returns></returns>
	public static TaskInfo[] GetTodayTaskInfo() {
		return ExcelData.ReadCSV<TaskInfo>("配置表/每日任务库");
	}

	/// <summary>
	/// internal, so visible only inside this assembly; unlike the others its name has no Get prefix
	/// and matches its row type.
	/// </summary>
	internal static GunTextInfo[] GunTextInfo() {
		return ExcelData.ReadCSV<GunTextInfo>("配置表/骰子点数提升");
	}

	public static GradeInfo[] GetGradeInfo() {
		if (gradeInfos==null) {
			gradeInfos = ExcelData.ReadCSV<GradeInfo>("配置表/玩家等级奖励");
		}
		return gradeInfos;
	}
	public static PVPIntegral[] GetPVPIntegral() {
		if (pVPIntegrals==null) {
			pVPIntegrals = ExcelData.ReadCSV<PVPIntegral>("配置表/PVP积分奖励");
		}
		return pVPIntegrals;
	}

	public static EndlessHP[] GetEndlessHP() {
		return ExcelData.ReadCSV<EndlessHP>("配置表/无尽模式怪物基础血量");
	}
}
