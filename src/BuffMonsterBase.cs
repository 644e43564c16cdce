/*
 * Base for a buff on a monster, tagged with its exclusion type and source dice. Start binds the
 * monster, which SetBuffMod needs in order to parent the loaded prefab at the monster's local
 * origin. Subclasses call FinishBuff to raise IsEnd, and End, which DieStopBuff also uses by
 * default, destroys that object.
 */
using UnityEngine;


public abstract class BuffMonsterBase
{
    public EBuffExclusionType buffType;
    public DiceUnitBase dice;
    protected MonsterBase monsterBase;
    protected GameObject buffObject;
    private bool isEnd;
    public bool IsEnd => isEnd;
  
    public BuffMonsterBase(EBuffExclusionType buffType,DiceUnitBase dice)
    {
        this.buffType = buffType;
        this.dice = dice;
    }
    public virtual void Start(MonsterBase monsterBase)
    {
        this.monsterBase = monsterBase;
    }

    public virtual void Update()
    {
    }

    public virtual void End()
    {
        GameObject.Destroy(buffObject);
    }

    public virtual void DieStopBuff()
    {
        End();
    }
    protected void FinishBuff()
    {
        isEnd = true;
    }

    protected void SetBuffMod(string path)
    {
        buffObject =GameObject.Instantiate( Resources.Load<GameObject>(path));
        buffObject.transform.SetParent(monsterBase.transform,false);
        buffObject.transform.localPosition = Vector3.zero;
    }
    
    
}
