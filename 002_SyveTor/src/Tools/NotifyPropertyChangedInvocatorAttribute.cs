using System;

namespace SyveTor.Annotations
{
    /// <summary>
    /// Marks a method that raises PropertyChanged for the property named by its string argument,
    /// so code analysis can check the names passed to it. It has no effect at run time.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class NotifyPropertyChangedInvocatorAttribute : Attribute
    {
    }
}
