// Stand-in for DOTween's DG.Tweening.Core namespace (plug-in, not available here): the getter/setter delegates of DOTween.To.
namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);
}
