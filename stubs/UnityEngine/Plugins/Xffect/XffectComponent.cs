// Stand-in for Xffect's XffectComponent (Xft, Unity effect plug-in, not available here): nothing is drawn.
using UnityEngine;

namespace Xft
{
    public class XffectComponent : MonoBehaviour
    {
        // Restarts the effect from its first frame; with no particles here there is nothing else to rewind.
        public void Reset() { }
    }
}
