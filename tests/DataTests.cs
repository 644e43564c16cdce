/*
 * Checks that the game's data tables load through their accessors with the expected counts and
 * values, and that their point decimals are still read right when the current culture writes
 * decimals with a comma.
 */
using System.Globalization;
using System.Linq;
using Xunit;

public class DataTests
{
    [Fact]
    public void EveryTableLoadsThroughItsScript()
    {
        var dice = TabularDataMng.GetDsiceDasics();
        Assert.Equal(45, dice.Length);
        // Each row's code must name a type in the assembly that holds GameInfo.
        Assert.All(dice, d => Assert.NotNull(typeof(GameInfo).Assembly.GetType(d.code)));
        Assert.Contains(dice, d => d.id == 4008);
        Assert.Equal("无尽宝箱", TreasureBoxMng.GetTreasureBox(9).treasure_chest_icon);
        Assert.NotEmpty(TabularDataMng.GetPVERounds());
        Assert.Equal(3, TabularDataMng.GetBossInfos().Length);
        Assert.True(GameInfo.SceneList.sceneDatass.Length > 16);
        Assert.NotEmpty(AchievementMng.ChengJiutaskSeriess);
    }

    [Fact]
    public void OnADeviceWithCommaDecimalsTheTablesReadTheirPointDecimals()
    {
        var locale = CultureInfo.CurrentCulture;
        // de-DE uses a comma as its decimal sign, so a culture-dependent parse would misread the
        // tables' 0.5; the finally puts the culture back for later tests.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            var dice = TabularDataMng.GetDsiceDasics();
            Assert.Equal(0.5f, dice.First(d => d.id == 1005).attack_speed);
            Assert.Equal(0.1f, dice.First(d => d.id == 1004).GetSkill()[0]);
        }
        finally
        {
            CultureInfo.CurrentCulture = locale;
        }
    }
}
