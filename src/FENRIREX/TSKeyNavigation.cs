using UnityEngine;

namespace FENRIREX
{
    /// <summary>
    /// Base class of the components that link key navigation to a UI element.
    /// </summary>
    public class TSKeyNavigation : MonoBehaviour
    {
    }
}
