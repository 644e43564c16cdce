/// <summary>
/// 怪物类型. Ordinary is 0 (default array slots are ordinary); Monster and Normal name it too.
/// </summary>
public enum EMonsterType
{
    Ordinary = 0,
    HP,
    Speed,
    Split,
    Shield,
    AddHP,
    Invincible,
    Boss,
    Monster = Ordinary,
    Normal = Ordinary,
}
