using System;

namespace ElbeLia.Import.PowerPoint.ObjectModel
{
    /// <summary>
    /// The display name of a presentation object model value, such as the kind of shape that a shape
    /// type stands for.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class BaseNameAttribute : Attribute
    {
        public BaseNameAttribute(string baseName)
        {
            BaseName = baseName;
        }

        public string BaseName { get; }
    }
}
