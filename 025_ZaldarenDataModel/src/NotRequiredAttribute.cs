using System;

namespace Zaldaren.DataModel
{
    /// <summary>
    /// By default all the properties of ContentModel are required
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class NotRequiredAttribute : Attribute
    {
    }
}
