/// <summary>
/// 爆弹(爆弹和三生三世)
/// </summary>
public class BaoDanBullet : BulletBase
{
    /// <summary>
    /// Only declared here, so the behaviour comes from BulletBase.
    /// </summary>
    private bool max;
}
