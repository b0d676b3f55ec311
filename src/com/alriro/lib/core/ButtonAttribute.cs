using System;

namespace com.alriro.lib.core
{
    /// <summary>
    /// Marks a method that the inspector shows as a button, to run it by hand.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class ButtonAttribute : Attribute
    {
    }
}
