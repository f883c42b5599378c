// Stand-in for the Unity engine (not Unity): yield instructions and the coroutine scheduler.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        private readonly IEnumerator routine;
        internal bool done;
        private Coroutine waitFor;     // resume once this has ended
        private int yieldFrame;        // otherwise resume in a later frame...
        private float resumeAt;        // ...whose Time.time is at least this

        private Coroutine(IEnumerator routine)
        {
            this.routine = routine;
        }

        internal static Coroutine Start(IEnumerator routine)
        {
            Coroutine c = new Coroutine(routine);
            Scene.coroutines.Add(c);
            c.Advance();
            return c;
        }

        // Runs the routine until it yields something that makes it wait, or ends.
        private void Advance()
        {
            while (true)
            {
                bool more;
                try
                {
                    more = routine.MoveNext();
                }
                catch
                {
                    Finish();
                    throw;
                }
                if (!more)
                {
                    Finish();
                    return;
                }
                object yielded = routine.Current;
                waitFor = null;
                if (yielded is Coroutine other)
                {
                    if (other.done)
                    {
                        continue;
                    }
                    waitFor = other;
                    return;
                }
                yieldFrame = Scene.frame;
                resumeAt = yielded is WaitForSeconds wait ? Time.time + wait.seconds : float.NegativeInfinity;
                return;
            }
        }

        private void Finish()
        {
            done = true;
            Scene.coroutines.Remove(this);
        }

        // One coroutine pass: each waiting coroutine resumes at most once; one waiting on another
        // that ends during the pass resumes in the same pass.
        internal static void ResumeAll()
        {
            List<Coroutine> pending = new List<Coroutine>(Scene.coroutines);
            bool progressed = true;
            while (progressed)
            {
                progressed = false;
                foreach (Coroutine c in pending.ToArray())
                {
                    bool ready = c.waitFor != null ? c.waitFor.done : Scene.frame > c.yieldFrame && Time.time >= c.resumeAt;
                    if (!c.done && ready)
                    {
                        pending.Remove(c);
                        c.Advance();
                        progressed = true;
                    }
                }
            }
        }
    }
}
