/*
 * Keeps the value buffs on one owner, grouped by value type, and folds them into a final value on
 * request. AddValueBuff applies the exclusion rule. AddBuff stores the buff in both the per-type
 * map and buffList and parents its model to the owner. GetFinalChangeValue applies live buffs and
 * drops spent ones.
 */
using System.Collections.Generic;
using UnityEngine;

    public class ValueBuffCtrl
    {
        private Transform owner;
        public List<ValueBuffInfo> buffList = new List<ValueBuffInfo>();
        /// <summary>
        /// Per value type, buffs in insertion order; GetFinalChangeValue reads each list from its
        /// end.
        /// </summary>
        Dictionary<EValueType, List<ValueBuffInfo>> buffs = new Dictionary<EValueType, List<ValueBuffInfo>>();
        public ValueBuffCtrl(Transform t)
        {
            owner = t;
        }

        public float GetFinalChangeValue(EValueType valueType,float basicsValue)
        {
            if (!buffs.ContainsKey(valueType))
            {
                return basicsValue;
            }
            float returnValue = basicsValue;
            var list = buffs[valueType];
            
            // Walking backwards keeps RemoveAt from skipping an entry, and it applies the newest
            // buff first, which matters once a special buff sees the running value.
            for (int i = list.Count-1; i >=0; i--)
            {
                float time = list[i].time;
                // time is an absolute expiry, -1 means permanent and 0 means one use; for example,
                // base 10 with a permanent +2 and a one-use +3 returns 15, drops the +3, and the
                // next call returns 12.
                if (time >= Time.time || time == -1f || time == 0f)
                {
                    if (list[i].specialBuff == null)
                    {
                        returnValue += list[i].changeValue;
                    }
                    else
                    {
                        // A special buff replaces the addition and gets the running value, the
                        // base value and its own entry.
                        returnValue = list[i].specialBuff.ValueChange(returnValue, basicsValue,list[i]);
                    }

                    if (time == 0f)
                    {
                        list[i].Clean();
                        list.RemoveAt(i);
                    }
                }
                else
                {
                    list[i].Clean();
                    list.RemoveAt(i);
                }
            }


            return returnValue;
        }

        public bool AddValueBuff(ValueBuffInfo valueBuffInfo)
        {
            if (valueBuffInfo == null)
            {
                Debug.LogError("valueBuffInfo == null");
                return false;
            }
            // replace swaps out the first buff of the same class under the value type, coexist
            // always adds, and single refuses when one of the same class is present; null and
            // unknown kinds return false.
            switch (valueBuffInfo.exclusionType)
            {
                
                case EBuffExclusionType.replace:
                    if (buffs.ContainsKey(valueBuffInfo.valueType))
                    {
                        var typeBuffs = buffs[valueBuffInfo.valueType];

                        for (int i = 0; i < typeBuffs.Count; i++)
                        {
                            // Matching is by runtime class, so two instances of one class count as
                            // the same buff whatever their values.
                            if (typeBuffs[i].GetType() == valueBuffInfo.GetType())
                            {
                                RemoveValueBuff(typeBuffs[i]);
                                // The break leaves the loop right after RemoveValueBuff shrinks
                                // the list.
                                break;
                            }
                        }
                    }
                    AddBuff(valueBuffInfo);
                    return true;
                case EBuffExclusionType.coexist:
                    AddBuff(valueBuffInfo);
                    return true;
                case EBuffExclusionType.single:
                    if (buffs.ContainsKey(valueBuffInfo.valueType))
                    {
                        var typeBuffs = buffs[valueBuffInfo.valueType];

                        for (int i = 0; i < typeBuffs.Count; i++)
                        {
                            if (typeBuffs[i].GetType() == valueBuffInfo.GetType())
                            {
                                return false;
                            }
                        }
                    }
                    AddBuff(valueBuffInfo);
                    return true;
                default:
                    Debug.LogError("Buff类别错误:"+valueBuffInfo.exclusionType);
                return false;
            }
        }

        void AddBuff(ValueBuffInfo valueBuffInfo)
        {
            if (buffs.ContainsKey(valueBuffInfo.valueType))
            {
                buffs[valueBuffInfo.valueType].Add(valueBuffInfo);
            }
            else
            {
                List<ValueBuffInfo> list = new List<ValueBuffInfo>();
                list.Add(valueBuffInfo);
                buffs.Add(valueBuffInfo.valueType,list);
            }

            // The model is created on first access and placed at the owner's local origin.
            if (valueBuffInfo.GetBuffMod())
            {
                valueBuffInfo.GetBuffMod().transform.SetParent(owner, false);
                valueBuffInfo.GetBuffMod().transform.localPosition = Vector3.zero;
            }

            buffList.Add(valueBuffInfo);
            
        }

        public void Clear()
        {
            foreach (var list in buffs.Values)
            {
                foreach (var buff in list)
                {
                    buff.Clean();
                }
            }
            
            buffs.Clear();
            buffList.Clear();
        }

        /// <summary>
        /// Does nothing when no buff of that value type was ever stored.
        /// </summary>
        public void RemoveValueBuff(ValueBuffInfo valueBuffInfo)
        {
            if (buffs.ContainsKey(valueBuffInfo.valueType))
            {
                buffList.Remove(valueBuffInfo);
                valueBuffInfo.Clean();
                buffs[valueBuffInfo.valueType].Remove(valueBuffInfo);
            }
        }
        
        public void RemoveDiceBuff(EValueType type,object dice)
        {
            if (buffs.ContainsKey(type))
            {
                var typeBuffs = buffs[type];
                // Compares sender by reference and walks backwards, so several buffs from one dice
                // can be removed in one pass.
                for (int i = typeBuffs.Count-1; i >=0; i--)
                {
                    if (typeBuffs[i].sender == dice)
                    {
                        typeBuffs[i].Clean();
                        typeBuffs.RemoveAt(i);
                    }
                }
            }
        }

      

        /// <summary>
        /// Unlike Clear, empties only the per-type map: models are not destroyed and buffList keeps
        /// its entries.
        /// </summary>
        public void Clean()
        {
            buffs.Clear();
        }

        public bool IsHaveBuff(ValueBuffInfo valueBuffInfo)
        {
            return buffs.ContainsKey(valueBuffInfo.valueType)&&buffs[valueBuffInfo.valueType].Contains(valueBuffInfo);
        }
    }
