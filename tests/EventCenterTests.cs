/*
 * Checks that the several names for game end and monster death reach the same listeners, and that
 * removing the listeners stops delivery.
 */
using Xunit;

public class EventCenterTests
{
    [Fact]
    public void OneEventUnderSeveralNamesReachesItsListeners()
    {
        int ends = 0;
        MonsterBase killed = null;
        System.Action onEnd = () => ends++;
        System.Action<MonsterBase> onKill = m => killed = m;
        EventCenter.AddListener(AllEventType.OnExitGame, onEnd);
        EventCenter.AddListener(EventCenter.EventKey.OnMonsterDie, onKill);

        EventCenter.Broadcast(EventType.EndGame);
        EventCenter.Broadcast(EventDefine.EndOfGame);
        var holder = new UnityEngine.GameObject("boss");
        holder.SetActive(false);
        var boss = holder.AddComponent<FaLaoWang>();
        // The boss is only the argument that the kill listener must receive as the same object.
        EventCenter.Broadcast(EventDefine.KillMonster, boss);

        EventCenter.RemoveListener(AllEventType.OnExitGame, onEnd);
        EventCenter.RemoveListener(EventCenter.EventKey.OnMonsterDie, onKill);
        EventCenter.Broadcast(EventType.EndGame);
        // Two ends come from the two broadcasts before removal; the third, after removal, adds
        // none.
        Assert.Equal(2, ends);
        Assert.Same(boss, killed);
    }
}
