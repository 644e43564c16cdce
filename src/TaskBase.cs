/// <summary>
/// Base for one task: Init copies its name, text, ID, parsed parameters and rewards, and each
/// subclass reports progress through GetCompleteNum against the target from GetSum; the dice tasks
/// read parameters[0] as a grade threshold.
/// </summary>
public abstract class TaskBase
{
    
    public string name;
    public string explain;
    public int ID;
    public int[] parameters;
    public int diamond;
    public int experience;
    public int task_points;
    public int gold;

    public void Init(string name, string explain, int ID, int[] parameters, int diamond, int experience, int task_points,int gold)
    {
        this.name = name;
        this.explain = explain;
        this.ID = ID;
        this.parameters = parameters;
        this.diamond = diamond;
        this.experience = experience;
        this.task_points = task_points;
        this.gold = gold;
    }

    public abstract int GetCompleteNum();

    public abstract int GetSum();
}
