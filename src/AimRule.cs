/*
 * Four interchangeable ISelectMonster strategies turn a monster list and a firing point into an
 * aim vector: toward the mouse, toward the monster furthest along its route, toward the one with
 * most HP, or toward a random one. Each monster-based strategy returns Vector3.zero when no target
 * is found, as with an empty list.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 瞄向鼠标
/// </summary>
public class AimedMouse : ISelectMonster {
	public Vector3 SelectMonster(List<MonsterBase> monsterBases, Vector3 pos) {
		Vector3 mousepos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		mousepos.z = pos.z;
		// Mouse z is forced to pos.z first, so the result lies in the plane: pos (1,2,5) and a
		// mouse point at (4,6) give (3,4,0).
		return mousepos- pos;
	}
}
/// <summary>
/// 攻击路线靠前的怪物
/// </summary>
public class AttackFrontMonster : ISelectMonster {
	public Vector3 SelectMonster(List<MonsterBase> monsterBases, Vector3 initPoint) {
		MonsterBase target = null;
		float maxprogress = -1;
		foreach (MonsterBase i in monsterBases) {
			float temp = i.GetMoveProgress();
			// Because of >=, a later monster with equal progress replaces an earlier one, so ties
			// go to the last in the list.
			if (temp >= maxprogress) {
				maxprogress = temp;
				target = i;
			}
		}

		if (target) {
			Vector3 direction = target.transform.position - initPoint;
			direction = Quaternion.AngleAxis(0, Vector3.forward) * direction;

			direction.z = initPoint.z;

			return direction;
		}
		return Vector3.zero;
	}
}

/// <summary>
/// 攻击血量最高的怪物
/// </summary>
public class AttackHPHightMonster : ISelectMonster {
	public Vector3 SelectMonster(List<MonsterBase> monsterBases, Vector3 initPoint) {
		MonsterBase target = null;

		foreach (MonsterBase i in monsterBases) {
			if (target == null) {
				target = i;
				continue;
			}
			// Strict > keeps the first of several monsters tied on HP.
			if (i.HP> target.HP) {
				target = i;
			}

		}

		if (target) {
			Vector3 direction = target.transform.position - initPoint;
			// Spreads the aim by a random turn of up to 10 degrees either way about z.
			direction = Quaternion.AngleAxis(Random.Range(-10f, 10f), Vector3.forward) * direction;

			direction.z = initPoint.z;

			return direction;
		}
		return Vector3.zero;
	}
}
/// <summary>
/// 随机攻击一个怪物
/// </summary>
public class AttackRandom : ISelectMonster {
	public Vector3 SelectMonster(List<MonsterBase> monsterBases, Vector3 initPoint) {
		MonsterBase target = null;
		if (monsterBases.Count != 0) {
			// The int overload of Random.Range excludes its upper bound, so the index runs from 0
			// to Count-1.
			target = monsterBases[Random.Range(0, monsterBases.Count)];
		}

		if (target) {
			Vector3 direction = target.transform.position - initPoint;
			direction = Quaternion.AngleAxis(Random.Range(-10f,10f),Vector3.forward ) * direction;
			direction.z = initPoint.z;
			return direction;
		}
		return Vector3.zero;
	}
}
