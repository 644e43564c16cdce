/*
 * Describes one value buff: the value type it changes, and either an additive change or a
 * SpecialBuff that computes the value instead. It also holds its timing, its source, its exclusion
 * rule and an optional model loaded from Resources.
 */
using UnityEngine;


public class ValueBuffInfo
{
    public string buffModPath;
    public  float  changeValue;
    public  EValueType  valueType;

    public float time;

    public object sender;

    public SpecialBuff specialBuff;
    public EBuffExclusionType exclusionType;
    public EBuffShowType showType = EBuffShowType.takeTurns;

    public interface SpecialBuff
    {
        float ValueChange(float value, float basicsValue, ValueBuffInfo present);
    }
    
    public GameObject buffMod;
    
    public ValueBuffInfo(EValueType valueType, float changeValue, float time, object sender, EBuffExclusionType type,
        string buffModPath = null, SpecialBuff specialBuff=null)
    {
        this.valueType = valueType;
        this.changeValue = changeValue;
        // A positive duration becomes an absolute expiry; for example, 5 at Time.time 12 stores
        // 17, while 0 and negatives are kept as markers.
        if (time>0)
        {
            
            this.time = Time.time+time;
        }
        else
        {
            this.time = time;
        }
       
        this.sender = sender;
        this.specialBuff = specialBuff;
        this.buffModPath = buffModPath;
        exclusionType = type;
    }

    public GameObject GetBuffMod()
    {
        // Unity's object test is false once the model is destroyed, so after Clean a later call
        // loads a fresh instance.
        if (buffMod)
        {
            return buffMod;
        }

        if (string.IsNullOrEmpty(buffModPath))
        {
            return null;
        }

        buffMod = GameObject.Instantiate(Resources.Load<GameObject>(buffModPath));
        return buffMod;
    }

    public void Clean()
    {
        GameObject.Destroy( buffMod);
    }
}
