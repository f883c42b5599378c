using System;

namespace FENRIREX
{
    /// <summary>
    /// Tells the inspector how to draw references to the marked class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class PropertyReferenceDrawerAttribute : Attribute
    {
        public enum DisplayMode
        {
            FENRIREXMode
        }

        public DisplayMode Mode;

        public PropertyReferenceDrawerAttribute(DisplayMode mode)
        {
            Mode = mode;
        }
    }
}
