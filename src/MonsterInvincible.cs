using UnityEngine;

/// <summary>
/// Ignores all damage. CutDownHP always returns 0, so callers that check for a positive result skip
/// their follow-up effects.
/// </summary>
public class MonsterInvincible : MonsterBase
{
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
