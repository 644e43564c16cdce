/*
 * Drives the level editor scene through its UI on a copy of the level table in the run's save
 * folder, then reads the saved JSON back to check the edited second level, its added path point,
 * reward and wave, and a pasted copy saved as a new level.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class EditorTests
{
    [Fact]
    public void DesignerEditsLevelTwoAndSavesTheList()
    {
        using var run = new GameRun(withServer: false);
        // The test reads its results only from this copy, so the table under src is left as it
        // was.
        string file = Path.Combine(run.SaveDir, "streaming", "Config", "SceneData.json");
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.Copy(Path.Combine(GameRun.Root, "src", "Resources", "配置表", "SceneData.json"), file);
        var player = run.Start(StartEditor.EditorScene);
        player.Do("type Canvas/UI/场景数 2");
        player.Click("Canvas/UI/读取场景");
        player.Click("2D场景/路径集合/路径(Clone)/UI/增加节点");
        // the new point (at 0,-1) dragged to where the camera shows 0,4.5
        player.Drag("2D场景/路径集合/路径(Clone)/路径点(Clone)#6", "540,1200");
        player.Do("type Canvas/UI/奖励/首通/金币 777");
        player.Do("type Canvas/怪物波次配置/Viewport/Content/排(Clone)/普通怪 9");
        player.Click("Canvas/UI/保存");
        player.Click("Canvas/UI/复制");
        player.Click("Canvas/UI/新建场景");
        player.Click("Canvas/UI/粘贴");
        player.Click("Canvas/UI/保存");

        var levels = JsonUtility.FromJson<SceneList>(File.ReadAllText(file)).sceneDatass;
        Assert.Equal(19, levels.Length);
        // The pasted copy of level 2 is the last entry, index 18, so it repeats the 777 gold.
        Assert.Equal(777, levels[18].awardInfos.first.glod);
        var level = levels[1];
        Assert.Equal(777, level.awardInfos.first.glod);
        // The added node is the sixth point, index 5, so it holds the dragged position.
        Assert.Equal(6, level.ways[0].poss.Length);
        Assert.True(level.ways[0].poss[5] == new Vector3(0, 4.5f, 0));
        Assert.Equal(9, level.monsterWaves[0].Ordinary);
    }
}
