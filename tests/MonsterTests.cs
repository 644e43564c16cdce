using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MonsterTests
{
    /// <summary>
    /// Level 10's first wave holds every pooled kind: the shield, the heal, the split; an invincible one and
    /// a boss of each class join it on a board of summoned dice.
    /// </summary>
    [Fact]
    public void KindsAndBossesWorkInADefenceFight()
    {
        using var run = new GameRun();
        run.Start(null, 3);
        Assert.True(run.Player.WaitForScene("Main", 10));
        run.Player.Wait(1);
        GameInfo.SceneIndex = 9;   // as 选择关卡 sets it for level 10
        SceneManager.LoadScene(StartFight.GuardScene);
        run.Player.Frames(2);
        var ctrl = FightMng.Instance.SelfCTRL;
        var kills = 0;
        EventCenter.AddListener<MonsterBase>(EventDefine.KillMonster, m => kills++);

        // the wave brings its kinds one a second; the shield covers its neighbours at once
        Assert.True(run.Player.WaitFor(() => ctrl.Monsters.OfType<MonsterAddHP>().Any(), 15));
        run.Player.Wait(1);
        var kinds = ctrl.Monsters.Select(m => m.GetType().Name).Distinct().ToList();
        Assert.Subset(kinds.ToHashSet(), new[] { "MonsterOrdinary", "SplitMonster", "MonsterShield", "MonsterAddHP" }.ToHashSet());
        Assert.Contains(ctrl.Monsters, m => m.InitHP > 200);   // the HP kind has twice the HP
        var shielded = ctrl.Monsters.First(m => m.ValueBuff.buffList.Any(b => b.sender is MonsterShield));
        int hp = shielded.HP;
        for (int i = 0; i < 4; i++) shielded.CutDownHP(30);
        Assert.Equal(hp, shielded.HP);
        shielded.CutDownHP(30);   // the fifth hit ends it
        run.Player.Wait(1.1f);
        shielded.CutDownHP(30);
        Assert.Equal(hp - 30, shielded.HP);

        var healer = ctrl.Monsters.OfType<MonsterAddHP>().First();
        var hurt = FightMng.Instance.MonsterCreate(100, 15, 10, EMonsterType.Ordinary, healer.m_MonsterWay);
        hurt.PathProgress = healer.PathProgress - 0.02f;   // right behind the healer
        hurt.CutDownHP(60);
        run.Player.Wait(2.5f);
        Assert.InRange(hurt.HP, 41, 100);   // a heal gives 2 HP a tick for 2 s

        var split = ctrl.Monsters.OfType<SplitMonster>().First();
        split.CutDownHP(split.HP);
        Assert.Equal(2, ctrl.Monsters.Count(m => m.GetType() == typeof(MonsterOrdinary) && m.InitHP == split.InitHP / 2));

        var invincible = FightMng.Instance.MonsterCreate(100, 15, 10, EMonsterType.Invincible);
        Assert.Equal(0, invincible.CutDownHP(1000));
        run.Player.Wait(1);
        Assert.Equal(100, invincible.HP);
        Assert.Equal("怪物池", invincible.transform.parent.name);
        Assert.True(invincible.PathProgress > 0);

        // the dice kill the wave (as their shots would) and its SP buys dice; then the three bosses come
        kills = 0;
        foreach (var m in ctrl.Monsters.ToList()) if (m != invincible) m.CutDownHP(m.HP);
        Assert.Equal(0, ctrl.Monsters.Count(m => m != invincible));
        Assert.True(kills >= 10);
        for (int i = 0; i < 8; i++) run.Player.Click("Canvas/背景/交互UI/出击");
        var player = FightMng.Instance.m_Player;
        int dice = player.AllDiceUnit.Count;
        Assert.True(dice >= 6);
        UnityEngine.Random.InitState(3);   // the bosses' rolls are fixed: DiYuTanSa leaves dice for DaMoShuShi
        foreach (var id in new[] { 1, 2, 3 }) FightMng.Instance.BossCreate(100000, 20, 10, BossInfoMng.GetBossInfo(id));
        var bosses = ctrl.Monsters.OfType<MonsterBossBase>().ToList();
        Assert.Equal(new[] { "FaLaoWang", "DaMoShuShi", "DiYuTanSa" }, bosses.Select(b => b.GetType().Name));

        run.Player.Wait(2.2f);
        // DiYuTanSa took 4 to 8 grade-1 dice away; FaLaoWang stopped, opened the black hole and summoned
        Assert.InRange(player.AllDiceUnit.Count, dice - 8, dice - 4);
        var pharaoh = (FaLaoWang)bosses[0];
        Assert.False(pharaoh.IsMove);
        Assert.True(run.Player.Find("2D场景/怪物池/黑洞(Clone)").activeSelf);
        Assert.Contains(ctrl.Monsters, m => m.Type == EMonsterType.HP && m.InitHP > 19000 && m.InitHP <= 20000);   // 10% of its HP, doubled

        // DaMoShuShi rerolls every die at its grade at 9 s; DiYuTanSa dashes
        var before = player.AllDiceUnit.ToList();
        Assert.NotEmpty(before);
        run.Player.Wait(7);
        Assert.Equal(before.Count, player.AllDiceUnit.Count);
        Assert.Empty(player.AllDiceUnit.Intersect(before));
        Assert.True(bosses[2].transform.Find("冲刺").gameObject.activeSelf);

        // a boss's death is one kill, and the black hole goes with the pharaoh
        kills = 0;
        foreach (var boss in bosses) boss.CutDownHP(boss.HP);
        run.Player.Frames(1);
        Assert.Equal(3, kills);
        Assert.Empty(ctrl.Monsters.OfType<MonsterBossBase>());
        Assert.Null(GameObject.Find("2D场景/怪物池/黑洞(Clone)"));
    }
}
