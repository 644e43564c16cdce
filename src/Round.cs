/// <summary>
/// Plain integer record for one round, keyed by id, with no behavior.
/// </summary>
public class Round
{
    public int id;

    public int round;
    public int basic_health;
    public int m_MS;
    public int m_quantity;
    public int hp_MS;
    public int hp_quantity;

    public int s_MS;
    public int s_quantity;
    public int BOSS;
}
