// Stand-in for UnityEngine.Rendering.SortingGroup (Unity engine, not available here): holds the sorting state.
namespace UnityEngine.Rendering
{
    public sealed class SortingGroup : Behaviour
    {
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public int sortingLayerID;
    }
}
