/// <summary>
/// Buff timed by a TimeTool. The constructor gets the loop type, interval and count from
/// SetTimeTool, then runs BuffExecute on each tick and TimeEnd, which finishes the buff, at the
/// end; Update steps the timer. SetTimeTool runs inside the base constructor, before any subclass
/// constructor body.
/// </summary>
public abstract class TimeBuffMonsterBase : BuffMonsterBase
{
    protected TimeTool timeTool;
    
    public TimeBuffMonsterBase(EBuffExclusionType buffType,DiceUnitBase dice) : base(buffType,dice)
    {

        
        TimeTool.LoopType loopType;
        float loopTime;
        int loopNum = 0;
        SetTimeTool(out loopType, out loopTime, ref loopNum);
        timeTool = TimeTool.GetTimeTool(loopType,loopTime,loopNum);
        timeTool.AddAction(BuffExecute);
        timeTool.AddEndACtion(TimeEnd);
    }
    
    protected abstract void SetTimeTool(out TimeTool.LoopType loopType, out float loopTime, ref int loopNum);
    


    protected abstract void BuffExecute();

    protected virtual void TimeEnd()
    {
        FinishBuff();
    }
    public override void Update()
    {
        base.Update();
        timeTool.Update();
    }
    
}
