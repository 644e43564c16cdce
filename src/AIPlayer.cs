/*
 * Drives a computer-controlled player through a coroutine, started in Start, that acts about once
 * per second. While SP covers DicePrice and a grid is free, it buys a dice at a random grid.
 * Otherwise, once at most one grid is free, it merges the first mergeable pair of distinct units
 * it finds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AIPlayer : MonoBehaviour
{
   public PlayerCTRL playerCTRL;
   private void Start()
   {
      StartCoroutine(AI());
   }

   IEnumerator AI()
   {
      while (true)
      {

         if (playerCTRL.SP>=playerCTRL.DicePrice&& playerCTRL.DiceGrids.Count>0)
         {
            playerCTRL.CreateRandomPosDiceUnit();
            yield return new WaitForSeconds(1f);
            continue;
         }

         if (playerCTRL.DiceGrids.Count <= 1)
         {
            // The search walks a copy of AllDiceUnit, and both breaks stop it after one merge per
            // tick.
            List<DiceUnitBase> diceUnitBases = new List<DiceUnitBase>(playerCTRL.AllDiceUnit);
            var isMerge = false;
            foreach (var item1 in diceUnitBases)
            {
               foreach (var item2 in diceUnitBases)
               {
                  if (item1.IsCanMerge(item1, item2) && item1!=item2)
                  {
                     item1.MergeEffect(item1, item2);
                     isMerge = true;
                     break;
                  }
               }

               if (isMerge)
               {
                  break;
               }
            }
         }
         yield return new WaitForSeconds(1f);
      }
     
   }
}
