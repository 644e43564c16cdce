using UnityEngine;

/// <summary>
/// Ignores all damage. CutDownHP always returns 0, so callers that check for a positive result skip
/// their follow-up effects.
/// </summary>
public class MonsterInvincible : MonsterBase
{
    public override void Init(int hp, float speed, MonsterCTRL monsterCTRL, MonsterWay monsterWay, int spValue)
    {
        base.Init(hp, speed, monsterCTRL, monsterWay, spValue);
        // Not pooled, so no OnCreate marks it alive; it walks its route like the others.
        isDie = false;
        StartMove();
    }

    public override int CutDownHP(int atk, HarmInof info = null)
    {
        return 0;
    }

    public override void Vanish()
    {
        base.Vanish();
        gameObject.SetActive(false);
        Destroy(gameObject);
    }

    public override void Die()
    {
        base.Die();
        // Deactivated first so it disappears at once, because Destroy only takes effect at the end
        // of the frame.
        gameObject.SetActive(false);
        Destroy(gameObject);
    }
}
