// Stand-in for the Unity engine (not Unity): EngineLoop is this stand-in's own host entry, not a Unity API.
// It runs frames (Start, Update, animation players, coroutines) and resets the scene.
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public static void Step(float deltaTime, params KeyCode[] keysDown)
        {
            Time.unscaledDeltaTime = deltaTime;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Scene.frame++;
            Input.keys = keysDown ?? new KeyCode[0];

            Component[] snapshot = Scene.components.ToArray();
            foreach (Component c in snapshot)
            {
                if (c is MonoBehaviour m && !m.started && m.enabledField && m.gameObject.activeInHierarchy)
                {
                    m.started = true;
                    // A Start written as an IEnumerator never runs its body here, because Send
                    // drops the returned iterator; Unity runs such a Start as a coroutine.
                    Scene.Send(m, "Start");
                }
            }
            foreach (Component c in snapshot)
            {
                if (c is MonoBehaviour m && m.started && m.enabledField && m.gameObject.activeInHierarchy)
                {
                    Scene.Send(m, "Update");
                }
            }
            foreach (Component c in snapshot)
            {
                if (c is Animation animation)
                {
                    animation.Tick();
                }
            }
            Coroutine.ResumeAll();
            Input.keys = new KeyCode[0];
        }

        public static void Reset()
        {
            Scene.components.Clear();
            Scene.coroutines.Clear();
            Scene.frame = 0;
            EventSystem.current = null;
            Time.time = 0f;
            Time.deltaTime = 0f;
            Time.unscaledDeltaTime = 0f;
            Time.timeScale = 1f;
            Input.keys = new KeyCode[0];
        }
    }
}
