using UnityEngine;

namespace FENRIREX
{
    /// <summary>
    /// A GameObject carrying tweeners. An effects group places one copy of it under its target,
    /// so that the tweeners act on their parent. Its tweeners run only when played.
    /// </summary>
    public class TSTweenFab : MonoBehaviour
    {
        void Awake()
        {
            foreach (UITweener tweener in GetComponents<UITweener>())
            {
                tweener.enabled = false;
            }
        }
    }
}
