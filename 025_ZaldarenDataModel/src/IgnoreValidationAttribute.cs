using System;

namespace Zaldaren.DataModel
{
    /// <summary>
    /// Marks a property that model validation skips.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class IgnoreValidationAttribute : Attribute
    {
    }
}
