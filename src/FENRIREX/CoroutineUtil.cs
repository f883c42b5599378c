/*
 * Hands out shared yield instructions for coroutines so that repeated waits reuse one object
 * instead of allocating a new one each time. End-of-frame and fixed-update waits are single static
 * instances. Timed waits are created on the first request for a given duration and stored; entries
 * are never removed.
 */
using UnityEngine;
using System.Collections.Generic;

namespace FENRIREX
{
    internal class CoroutineUtil
    {

        #region YieldInstruction Caching

        /// <summary>
        /// Int and float durations use separate caches, so WaitForSeconds(2) and WaitForSeconds(2f)
        /// return two distinct objects.
        /// </summary>
        private static Dictionary<int, WaitForSeconds> WaitForSecondsICache = new Dictionary<int, WaitForSeconds>();
        private static Dictionary<float, WaitForSeconds> WaitForSecondsFCache = new Dictionary<float, WaitForSeconds>();

        #region WaitForEndOfFrame & WaitForFixedUpdate

        private static WaitForEndOfFrame endOfFrame = new WaitForEndOfFrame();
        internal static WaitForEndOfFrame WaitForEndOfFrame
        {
            get { return endOfFrame; }
        }

        private static WaitForFixedUpdate fixedUpdate = new WaitForFixedUpdate();
        internal static WaitForFixedUpdate WaitForFixedUpdate
        {
            get { return fixedUpdate; }
        }

        #endregion

        #region WaitForSeconds

        internal static WaitForSeconds WaitForSeconds(int seconds)
        {
            // A hit returns the stored instance; a miss builds one, stores it under this exact
            // value and returns it.
            if (WaitForSecondsICache.ContainsKey(seconds))
                return WaitForSecondsICache[seconds];

            WaitForSeconds wfs = new WaitForSeconds(seconds);
            WaitForSecondsICache.Add(seconds, wfs);
            return wfs;
        }

        /// <summary>
        /// Float keys match only on exact equality, so 0.1f and 0.1000001f get separate entries.
        /// </summary>
        internal static WaitForSeconds WaitForSeconds(float seconds)
        {
            if (WaitForSecondsFCache.ContainsKey(seconds))
                return WaitForSecondsFCache[seconds];

            WaitForSeconds wfs = new WaitForSeconds(seconds);
            WaitForSecondsFCache.Add(seconds, wfs);
            return wfs;
        }

        #endregion

        #endregion

    }
}
