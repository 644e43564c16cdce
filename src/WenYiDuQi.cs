/*
 * Plague cloud: every 0.5 seconds it damages all monsters within 1.14 units, and it destroys
 * itself after skill[1] seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WenYiDuQi : MonoBehaviour
{
    private DiceUnitBase dice;

    public void StartBuff(DiceUnitBase dice)
    {
        this.dice = dice;
        StartCoroutine(Buff());
        // StartBuff must be called once after creation, because dice is unset until then.
        Invoke("Close",dice.Property.skill[1]);
    }

    private void Close()
    {
        StopAllCoroutines();
        Destroy(gameObject);
    }

    public IEnumerator Buff()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.5f);
            // Uses every monster of the controller, not only attackable ones, and iterates a copy.
            List<MonsterBase> list = new List<MonsterBase>(dice.PlayerCTRL.monsterCTRL.Monsters);
            foreach (var monsterBase in list)
            {
                if ((monsterBase.transform.position - transform.position).sqrMagnitude <= 1.2996f)
                {
                    // skill[0] scaled by the first gun value: 20 with 0.5 gives 30.
                    monsterBase.CutDownHP((int) (dice.Property.skill[0] * (1 + dice.Property.GetGunValue(0))));
                }
            }
        }
    }
}
