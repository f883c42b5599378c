using System;

namespace FENRIREX
{
    /// <summary>
    /// Marks a method as exposed under the given name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class ExposedAttribute : Attribute
    {
        public string Name;

        public ExposedAttribute(string name)
        {
            Name = name;
        }
    }
}
