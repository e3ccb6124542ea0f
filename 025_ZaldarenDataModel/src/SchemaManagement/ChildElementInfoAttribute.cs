using System;

namespace Zaldaren.DataModel.SchemaManagement
{
    /// <summary>
    /// Names a child element type that an element may contain; the child's [Schema] tag is the
    /// name it is read under. Base classes' children count for derived classes as well.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = true)]
    public sealed class ChildElementInfoAttribute : Attribute
    {
        public Type ElementType { get; }

        public ChildElementInfoAttribute(Type elementType)
        {
            ElementType = elementType ?? throw new ArgumentNullException(nameof(elementType));
        }
    }
}
