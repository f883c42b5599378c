using UnityEngine;

namespace FENRIREX
{
    /// <summary>
    /// A GameObject carrying tweeners. An effects group places one copy of it under its target,
    /// so that the tweeners act on their parent. The copy's tweeners are stopped as it is made,
    /// so they run only when played.
    /// </summary>
    public class TSTweenFab : MonoBehaviour
    {
    }
}
