// Stand-in for the Unity engine (not Unity): canvas components and the few UnityEngine.UI controls the library uses.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    public class CanvasRenderer : Component
    {
        private Color color = Color.white;

        public void SetColor(Color color) => this.color = color;

        public Color GetColor() => color;
    }
}

namespace UnityEngine.UI
{
    public class Toggle : MonoBehaviour
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        public ToggleEvent onValueChanged = new ToggleEvent();

        [SerializeField]
        private ToggleGroup m_Group;

        [SerializeField]
        private bool m_IsOn;

        public ToggleGroup group
        {
            get { return m_Group; }
            set
            {
                if (m_Group != null && m_Group != value)
                {
                    m_Group.toggles.Remove(this);
                }
                m_Group = value;
                value?.Register(this);
            }
        }

        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value)
                {
                    return;
                }
                m_IsOn = value;
                if (value && m_Group != null)
                {
                    m_Group.TurnOffAllBut(this);
                }
                onValueChanged.Invoke(value);
            }
        }

        // A copy made by Instantiate joins the group its serialized m_Group names.
        internal override void EngineAwake() => m_Group?.Register(this);
    }

    public class ToggleGroup : MonoBehaviour
    {
        /// <summary>
        /// Never read here, so the last toggle that is on can be switched off, which Unity's Toggle
        /// refuses while its group does not allow it.
        /// </summary>
        public bool allowSwitchOff;
        internal readonly List<Toggle> toggles = new List<Toggle>();

        internal void Register(Toggle toggle)
        {
            if (!toggles.Contains(toggle))
            {
                toggles.Add(toggle);
            }
        }

        internal void TurnOffAllBut(Toggle keep)
        {
            foreach (Toggle toggle in toggles.ToArray())
            {
                if (toggle != keep)
                {
                    toggle.isOn = false;
                }
            }
        }
    }

    public class ScrollRect : MonoBehaviour
    {
        /// <summary>
        /// Keeps only the two axis flags and never scrolls.
        /// </summary>
        public bool horizontal = true;
        public bool vertical = true;
    }

    public class GraphicRaycaster : MonoBehaviour
    {
    }
}
