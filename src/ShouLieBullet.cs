/*
 * Reflecting bullet with a skill mode. CoverageSet switches the fly sprite to a larger one and
 * adds skill[0] to each hit's damage until the bullet goes back to the pool.
 */
using UnityEngine;

public class ShouLieBullet : ReflectBullet
{
    /// <summary>
    /// 技能攻击
    /// </summary>
    bool skillATK = false;
    
    /// <summary>
    /// 初识名字
    /// </summary>
   string initName;

   /// <summary>
   /// 飞行之后的状态
   /// </summary>
   Sprite flyBig;
   
   /// <summary>
   /// 飞行之前的状态
   /// </summary>
   Sprite fliSmall;
   
   SpriteRenderer sr;
   public void CoverageSet()
   {
       skillATK = true;
       sr.sprite = flyBig;
   }
   protected override void ATKTargetMonster(MonsterBase TargetMonster)
   {
       var harm = stats.FinalDamageCalculation(TargetMonster);
       if (skillATK)
       {
           // Added after the crit roll, so it is not multiplied by a crit. Example: 120 damage
           // with skill[0] 30.7 gives 150.
           harm.atk += (int)stats.skill[0];
       }
       TargetMonster.CutDownHP(harm.atk,harm);
   }

   public override void OnGiveBack()
   {
       base.OnGiveBack();
       skillATK = false;
       sr.sprite = fliSmall;
   }

   public override void OnInstantiation(params object[] vs)
   {
       // base.OnInstantiation creates flyEffects, so it must run first. The sprite the effect
       // starts with is kept as the normal look that OnGiveBack restores.
       base.OnInstantiation(vs);
       sr = flyEffects.GetComponent<SpriteRenderer>();
       flyBig = Resources.Load<Sprite>("子弹/子弹特效/飞行/狩猎 大");
       fliSmall = sr.sprite;
   }
}
