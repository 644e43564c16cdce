/*
 * Keeps one multicast delegate per int key. AddListener combines a callback into the key's entry.
 * RemoveListener takes it out again and drops the key once the entry is empty. Broadcast casts the
 * entry to the delegate type that fits its arguments and invokes it. Enum keys are first converted
 * to their int value, so the int and enum overloads reach the same listeners through one static
 * dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 事件中心: listeners keyed by int. An enum key is its int value, so one event under several
/// enum names (see EventType, EventDefine, AllEventType, EventTypeEnum, EGameEventID) is one key.
/// </summary>
public static class EventCenter
{
    public enum EventKey
    {
        /// <summary>
        /// This name has the same int value as EventDefine.KillMonster, so broadcasting either name
        /// reaches the same listeners.
        /// </summary>
        OnMonsterDie = (int)EventDefine.KillMonster,
        OnUpdateBar = 1010,
        OnDiceLevelUpdate = 1011,
    }

    private static Dictionary<int, Delegate> events = new Dictionary<int, Delegate>();

    private static void Add(int key, Delegate callBack)
    {
        Delegate d;
        events.TryGetValue(key, out d);
        // Every key holds one exact delegate type. Adding an Action<int> to a key that holds
        // Action logs the error and drops the new callback. Action<MonsterBase> and
        // Action<MonsterBossBase> cannot share a key either, because GetType compares the exact
        // type.
        if (d != null && d.GetType() != callBack.GetType())
        {
            Debug.LogError("添加监听错误:事件" + key + "的委托类型不同");
            return;
        }
        // Combining with a null entry yields the callback itself. Adding the same callback twice
        // makes it run twice per broadcast.
        events[key] = Delegate.Combine(d, callBack);
    }

    private static void Remove(int key, Delegate callBack)
    {
        Delegate d;
        if (!events.TryGetValue(key, out d))
        {
            return;
        }
        // Delegate.Remove takes out the last occurrence of the callback. The key is dropped once
        // the entry is empty, so the key can then take a listener of another type.
        d = Delegate.Remove(d, callBack);
        if (d == null)
        {
            events.Remove(key);
        }
        else
        {
            events[key] = d;
        }
    }

    private static Delegate Get(int key)
    {
        Delegate d;
        events.TryGetValue(key, out d);
        return d;
    }

    public static void AddListener(int key, Action callBack) { Add(key, callBack); }
    public static void AddListener<T>(int key, Action<T> callBack) { Add(key, callBack); }
    public static void AddListener<T, X>(int key, Action<T, X> callBack) { Add(key, callBack); }
    /// <summary>
    /// Convert.ToInt32 gives the enum's numeric value, the same int that the int overloads use.
    /// </summary>
    public static void AddListener(Enum key, Action callBack) { Add(Convert.ToInt32(key), callBack); }
    public static void AddListener<T>(Enum key, Action<T> callBack) { Add(Convert.ToInt32(key), callBack); }
    public static void AddListener<T, X>(Enum key, Action<T, X> callBack) { Add(Convert.ToInt32(key), callBack); }

    public static void RemoveListener(int key, Action callBack) { Remove(key, callBack); }
    public static void RemoveListener<T>(int key, Action<T> callBack) { Remove(key, callBack); }
    public static void RemoveListener<T, X>(int key, Action<T, X> callBack) { Remove(key, callBack); }
    public static void RemoveListener(Enum key, Action callBack) { Remove(Convert.ToInt32(key), callBack); }
    public static void RemoveListener<T>(Enum key, Action<T> callBack) { Remove(Convert.ToInt32(key), callBack); }
    public static void RemoveListener<T, X>(Enum key, Action<T, X> callBack) { Remove(Convert.ToInt32(key), callBack); }

    public static void Broadcast(int key)
    {
        // When the key holds a delegate of another arity or type, the cast gives null and the
        // broadcast does nothing, with no error.
        Action a = Get(key) as Action;
        if (a != null)
        {
            a();
        }
    }

    /// <summary>
    /// Action is contravariant, so an Action&lt;MonsterBase&gt; listener also hears a boss
    /// (T = MonsterBossBase).
    /// </summary>
    public static void Broadcast<T>(int key, T arg)
    {
        Action<T> a = Get(key) as Action<T>;
        if (a != null)
        {
            a(arg);
        }
    }

    public static void Broadcast<T, X>(int key, T arg1, X arg2)
    {
        Action<T, X> a = Get(key) as Action<T, X>;
        if (a != null)
        {
            a(arg1, arg2);
        }
    }

    public static void Broadcast(Enum key) { Broadcast(Convert.ToInt32(key)); }
    public static void Broadcast<T>(Enum key, T arg) { Broadcast(Convert.ToInt32(key), arg); }
    public static void Broadcast<T, X>(Enum key, T arg1, X arg2) { Broadcast(Convert.ToInt32(key), arg1, arg2); }
}
