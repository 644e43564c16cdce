/// <summary>
/// 每日任务提交: each value is the server's daily-task id (GameTaskProxy.CommitDailyTask).
/// </summary>
public enum DailyTaskCommit
{
    KaiBaoXiang = 1,
    ShouJiFangKuai = 2,
    ShenJiFangKuai = 3,
    KaiHeZuoBaoXiang = 4,
    TongGuan3 = 5,
    GaoJiHeCheng = 6,
    YiJuZhongShaGuai200 = 7,
    YiJuZhongChuZhanFangKuai15 = 8,
    YiJuZhongHeChengFangKuai5 = 9,
    YiJuZhongShengJiSPKeJiTo5 = 10,
}
