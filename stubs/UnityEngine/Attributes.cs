// Stand-in for the Unity engine (not Unity): attributes read by the editor or by AddComponent.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public abstract class PropertyAttribute : Attribute
    {
    }

    public sealed class RangeAttribute : PropertyAttribute
    {
        /// <summary>
        /// The bounds are discarded here; Unity's RangeAttribute keeps them in its min and max
        /// fields.
        /// </summary>
        public RangeAttribute(float min, float max)
        {
        }
    }

    public class SpaceAttribute : PropertyAttribute
    {
        public SpaceAttribute()
        {
        }

        /// <summary>
        /// The height is discarded here; Unity's SpaceAttribute keeps it in its height field.
        /// </summary>
        public SpaceAttribute(float height)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string itemName)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }

    // AddComponent first adds each of these types that the GameObject lacks.
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type[] types;

        public RequireComponent(Type requiredComponent)
        {
            types = new[] { requiredComponent };
        }

        public RequireComponent(Type requiredComponent, Type requiredComponent2)
        {
            types = new[] { requiredComponent, requiredComponent2 };
        }

        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3)
        {
            types = new[] { requiredComponent, requiredComponent2, requiredComponent3 };
        }
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class FormerlySerializedAsAttribute : Attribute
    {
        public FormerlySerializedAsAttribute(string oldName)
        {
        }
    }
}
