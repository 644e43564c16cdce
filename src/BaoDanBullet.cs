/// <summary>
/// 爆弹(爆弹和三生三世)
/// </summary>
public class BaoDanBullet : ZeroReflectBullet
{
    private bool max;
}
