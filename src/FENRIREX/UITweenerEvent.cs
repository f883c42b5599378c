/*
 * Gives a concrete, non-generic UnityEvent type whose listeners receive a UITweener argument.
 */
using UnityEngine;
using UnityEngine.Events;

namespace FENRIREX
{
    public class UITweenerEvent : UnityEvent<UITweener>
    {

    }
}
