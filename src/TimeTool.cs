/*
 * Frame-driven timer that is not a MonoBehaviour, so its owner must call Update every frame. It
 * accumulates Time.deltaTime and fires callbacks when the interval elapses. Instances come only
 * from the factory methods and start running at once, because the stop and pause flags default to
 * false. Callbacks are chained with AddAction and AddEndACtion.
 */
using UnityEngine;

public class TimeTool
{
    /// <summary>
    /// loopNum is used only for NumLoop. An unknown type logs an error and returns null.
    /// </summary>
    public static TimeTool GetTimeTool(LoopType loopType,float loopTime,int loopNum = 0)
    {
        switch (loopType)
        {
            case LoopType.Loop:
                return TimeTool.Loop(loopTime);
            case LoopType.NumLoop:
                return TimeTool.NumLoop(loopTime, loopNum);
            case LoopType.One:
                return TimeTool.Delay(loopTime);
            default:
                Debug.LogError("循环类别错误");
                break;
        }
        return null;
    }


    public enum LoopType
    {
        Loop,
        NumLoop,
        One
    }


    private System.Action OnReach;
    private System.Action OnEnd;
    private float deferTime;
    private LoopType type;
    private float nowTime;
    private bool IsStop;
    private bool IsPause;
    /// <summary>
    /// The -1 default matters only for NumLoop, which overwrites it.
    /// </summary>
    private int loopNum = -1;

    private TimeTool() { }

    public void Update()
    {
        if (IsStop||IsPause){
            return;
        }
        nowTime += Time.deltaTime;
        if (nowTime >= deferTime){
            // Resetting to 0 instead of subtracting the interval drops any leftover frame time, so
            // ticks drift later and fire at most once per frame.
            nowTime = 0;
            switch (type){
                case LoopType.Loop:
                    OnReach?.Invoke();
                    break;
                case LoopType.NumLoop:
                    // With loopNum 3, OnReach fires on three ticks. The fourth tick stops the
                    // timer and fires OnEnd, one interval after the last reach. With 0, the first
                    // tick ends without reaching.
                    if (loopNum > 0){
                        OnReach?.Invoke();
                    }
                    else{
                        IsStop = true;
                        OnEnd?.Invoke();
                    }
                    loopNum--;
                    break;
                case LoopType.One:
                    // The stop flag is set before the callbacks, so a callback that calls Start
                    // can rerun the delay.
                    IsStop = true;
                    OnReach?.Invoke();
                    OnEnd?.Invoke();
                    break;
                default:
                    Debug.LogError("循环类型错误:"+type);
                    break;
            }
        }
    }
    /// <summary>
    /// 无限循环事件
    /// </summary>
    public static TimeTool Loop(float interval)
    {
        TimeTool timer = new TimeTool();
        timer.deferTime = interval;
        timer.type = LoopType.Loop;
        return timer;
    }

    public void SetLoopTime(float time)
    {
        // The new interval applies from the next comparison, and time already accumulated is kept.
        deferTime = time;
    }
    /// <summary>
    /// 指定次数循环
    /// </summary>
    public static TimeTool NumLoop(float interval, int loopNum)
    {
        TimeTool timer = new TimeTool();
        timer.deferTime = interval;
        timer.type = LoopType.NumLoop;
        timer.loopNum = loopNum;
        return timer;
    }

    /// <summary>
    /// 延迟事件
    /// </summary>
    public static TimeTool Delay(float deferTime)
    {
        TimeTool timer = new TimeTool();
        timer.deferTime = deferTime;
        timer.type = LoopType.One;
        return timer;
    }

    /// <summary>
    /// 暂停
    /// </summary>
    public void Pause()
    {
        // Pausing keeps the accumulated time, while Stop also clears it.
        IsPause = true;
    }

    /// <summary>
    /// 停止
    /// </summary>
    public void Stop()
    {
        IsStop = true;
        nowTime = 0;
    }

    /// <summary>
    /// 重新开始
    /// </summary>
    public void Start()
    {
        // Start clears both flags, resuming after Pause or restarting after Stop or completion.
        // Reach and end callbacks are kept.
        IsStop = false;
        IsPause = false;
    }

    /// <summary>
    /// 添加一个执行事件
    /// </summary>
    public TimeTool AddAction(System.Action onReach)
    {
        OnReach += onReach;
        return this;
    }

    public TimeTool AddEndACtion(System.Action onEnd)
    {
        OnEnd += onEnd;
        return this;
    }
}
