using System;

namespace Zaldaren.DataModel
{
    /// <summary>
    /// Marks a child element property that CopyFrom leaves alone; the owner copies it itself.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ExplicitCopyAttribute : Attribute
    {
    }
}
