using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class DiceKindsTests
{
    /// <summary>Boots to Main (which fills the dice cache), then starts 防守 with the given team.</summary>
    static FightMng Guard(GameRun run, params int[] team)
    {
        if (SceneManager.GetActiveScene().name != "防守")
            Assert.True(run.Player.WaitForScene("Main", 10));
        GameInfo.DiceTeam = team;
        SceneManager.LoadScene(StartFight.GuardScene);
        run.Player.Frames(2);
        return FightMng.Instance;
    }

    [Fact]
    public void EveryKindSummonedIntoADefenceShowsItsOwnEffect()
    {
        using var run = new GameRun();
        run.Start(null, 3);
        var missed = new List<string>();
        foreach (var id in DiceInfoMng.DiceInfos.Keys.OrderBy(k => k).ToList())
        {
            // a team of this kind alone, four of it summoned
            var fight = Guard(run, id);
            for (int i = 0; i < 4; i++) run.Player.Click("Canvas/背景/交互UI/出击");
            var me = fight.m_Player;
            var monsters = fight.SelfCTRL.Monsters;
            int sp = me.SP;
            var kind = me.AllDiceUnit[0].GetType().Name;
            // DianJi's chain and LianNu's second shot sort the monsters: more than 16 of them, side by side,
            // sturdy enough to outlive Du's first poison tick
            if (kind is "DianJiDice" or "LianNuDice" or "DuDice")
                for (int i = 0; i < 20; i++) fight.MonsterCreate(1000, 15, 10, EMonsterType.Ordinary);
            int hurt() => monsters.Count(m => m.HP < m.InitHP);
            // the kind's own effect where it has one the fight shows, else SP or a hurt monster
            System.Func<bool> done = kind switch
            {
                "BingDice" => () => monsters.Any(m => m.FinalSpeed < m.baseSpeed),
                "DianDice" => () => hurt() > 1,
                // a bullet takes 15 (twice on a crit), a poison tick 10
                "DuDice" => () => monsters.Any(m => (m.InitHP - m.HP) % 15 != 0),
                // skill[0] of its attack for each ChiLun beside it
                "ChiLunDice" => () => me.AllDiceUnit.Any(d => me.GetRoundDice(d).Count > 0) && me.AllDiceUnit.All(d =>
                    d.Property.ValueBuff.GetFinalChangeValue(EValueType.ATK, 0) == d.Property.BasicsATK * me.GetRoundDice(d).Count * d.Property.skill[0]),
                "SaiYaRenDice" => () => me.AllDiceUnit.Any(d => d.Property.FinalATKSpeed == 0.3f),
                // KuangChan never attacks (attack speed 0): each mines 8 SP every 5 s
                "KuangChanDice" => () => me.SP == sp + 8,
                _ => () => me.SP > sp || hurt() > 0,
            };
            if (!run.Player.WaitFor(done, 15)) missed.Add(kind);
        }
        Assert.Equal(45, DiceInfoMng.DiceInfos.Count);
        Assert.Empty(missed);
        Assert.False(run.Printed("IComparer"));
    }

    [Fact]
    public void EffectsCountTheGradeAndTheLayersEarnedBefore()
    {
        using var run = new GameRun();
        run.Start(null, 3);
        const string summon = "Canvas/背景/交互UI/出击";
        string At(DiceUnitBase d) => "2D场景/我方格子合集/" + d.DiceUnitPos.name + "/骰子(Clone)";

        // two KuangChan merged into one of grade 2 mine 16 SP every 5 s
        var me = Guard(run, 1011).m_Player;
        run.Player.Click(summon);
        run.Player.Click(summon);
        run.Player.Drag(At(me.AllDiceUnit[0]), At(me.AllDiceUnit[1]));
        Assert.Equal(2, me.AllDiceUnit.Single().Property.grade);
        int sp = me.SP;
        Assert.True(run.Player.WaitFor(() => me.SP != sp, 6));
        Assert.Equal(sp + 16, me.SP);

        // a SaDan summoned after the first layer (ten kills) starts with that layer's attack
        var fight = Guard(run, 4006);
        me = fight.m_Player;
        run.Player.Click(summon);
        var first = me.AllDiceUnit[0];
        for (int i = 0; i < 10; i++) fight.MonsterCreate(20, 15, 10, EMonsterType.Ordinary);
        float atk(DiceUnitBase d) => d.Property.ValueBuff.GetFinalChangeValue(EValueType.ATK, 0);
        Assert.True(run.Player.WaitFor(() => atk(first) > 0, 30));
        run.Player.Click(summon);
        Assert.Equal(2, me.AllDiceUnit.Count);
        Assert.Equal(atk(first), atk(me.AllDiceUnit[1]));
    }

    [Fact]
    public void ADicesBulletPoolDrainedPastItsSizeStillShoots()
    {
        using var run = new GameRun();
        run.Start(null, 3);
        var fight = Guard(run, 1001);
        run.Player.Click("Canvas/背景/交互UI/出击");
        // the 200 bullets of Huo's pool all in use: its next shot is a bullet made beyond the pool
        var huo = fight.m_Player.AllDiceUnit[0];
        for (int i = 0; i < 200; i++) PoolMng.GetBullet(huo.ToString());
        Assert.True(run.Player.WaitFor(() => fight.SelfCTRL.Monsters.Any(m => m.HP < m.InitHP), 15));
    }

    [Fact]
    public void BuffsReplaceCoexistOrStaySingle()
    {
        var ctrl = new ValueBuffCtrl(null);
        Assert.True(ctrl.AddValueBuff(new ValueBuffInfo(EValueType.Speed, -0.25f, -1, "冰1", EBuffExclusionType.single)));
        Assert.False(ctrl.AddValueBuff(new ValueBuffInfo(EValueType.Speed, -0.25f, -1, "冰2", EBuffExclusionType.single)));
        Assert.True(ctrl.AddValueBuff(new ValueBuffInfo(EValueType.Speed, -0.5f, -1, "极寒", EBuffExclusionType.coexist)));
        Assert.Equal(0.25f, ctrl.GetFinalChangeValue(EValueType.Speed, 1), 3);
        ctrl.AddValueBuff(new ValueBuffInfo(EValueType.Kill, 0.02f, -1, "恶魔1", EBuffExclusionType.replace));
        ctrl.AddValueBuff(new ValueBuffInfo(EValueType.Kill, 0.05f, -1, "恶魔2", EBuffExclusionType.replace));
        Assert.Equal(0.05f, ctrl.GetFinalChangeValue(EValueType.Kill, 0), 3);

        // in a fight: Du's bullets poison each monster they hit once (single), however often they hit
        using var run = new GameRun();
        run.Start(null, 3);
        var fight = Guard(run, 1003);
        for (int i = 0; i < 4; i++) run.Player.Click("Canvas/背景/交互UI/出击");
        Assert.True(run.Player.WaitFor(() => fight.SelfCTRL.Monsters.Any(m => m.buffs.Count > 0), 10));
        var hit = fight.SelfCTRL.Monsters.Where(m => m.buffs.Count > 0).ToList();
        Assert.All(hit, m => Assert.Single(m.buffs.OfType<DuBulletBuff>()));
        var monster = hit[0];
        var du = fight.m_Player.AllDiceUnit[0];
        monster.AddBuff(new DuBulletBuff(EBuffExclusionType.coexist, du));
        Assert.Equal(2, monster.buffs.Count);
        var fresh = new DuBulletBuff(EBuffExclusionType.replace, du);
        monster.AddBuff(fresh);
        Assert.Equal(2, monster.buffs.Count);
        Assert.Contains(fresh, monster.buffs);
    }

    [Fact]
    public void MergesFollowEachKindsRule()
    {
        using var run = new GameRun();
        run.Start(null, 3);
        // Huo, Dian, BaiDa (wildcard), MoXing (copies), XiShou (becomes the partner)
        var player = Guard(run, 1001, 1002, 3011, 3006, 2010).m_Player;
        Transform Slot(int i) => GameObject.Find("2D场景/我方格子合集/格子" + i).transform;
        DiceUnitBase At(int i) => Slot(i).GetComponentInChildren<DiceUnitBase>();
        DiceUnitBase Put(int i, int id, int grade)
        {
            player.CreateTargetPosgradeDiceUnit(grade, Slot(i), id);
            return At(i);
        }
        void Drag(int from, int to) => run.Player.Drag("2D场景/我方格子合集/格子" + from + "/骰子(Clone)", "2D场景/我方格子合集/格子" + to + "/骰子(Clone)");

        var huo = Put(0, 1001, 1);
        var huo2 = Put(1, 1001, 2);
        var dian = Put(2, 1002, 1);
        var baiDa = Put(3, 3011, 1);
        Put(5, 2010, 1);
        Put(6, 3006, 2);
        Assert.False(huo.BothIsCanMerge(huo, huo2));
        Assert.False(huo.BothIsCanMerge(huo, dian));
        Assert.True(dian.BothIsCanMerge(dian, baiDa) && dian.BothIsCanMerge(baiDa, dian));
        Assert.False(Put(10, 3011, 7).BothIsCanMerge(At(10), Put(11, 3011, 7)));

        Drag(3, 2); // BaiDa onto Dian: a team dice of grade 2 in Dian's slot
        Assert.Null(At(3));
        Assert.Equal(2, At(2).Property.grade);
        Drag(5, 0); // XiShou onto Huo: Huo of grade 2 in Huo's slot
        Assert.Null(At(5));
        Assert.IsType<HuoDice>(At(0));
        Assert.Equal(2, At(0).Property.grade);
        Drag(6, 1); // MoXing onto a Huo of its grade: it turns into that Huo, which stays
        Assert.IsType<HuoDice>(At(6));
        Assert.Equal(2, At(6).Property.grade);
        Assert.Same(huo2, At(1));
    }
}
