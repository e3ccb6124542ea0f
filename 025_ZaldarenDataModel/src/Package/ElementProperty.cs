using System;
using System.Reflection;
using System.Xml.Linq;

namespace Zaldaren.DataModel.Package
{
    /// <summary>
    /// One attribute property (a SimpleType with a [Schema] tag) or one child element property (a
    /// ModelElement) of a model type.
    /// </summary>
    internal sealed class ElementProperty<T> where T : class
    {
        private readonly PropertyInfo property;

        public ElementProperty(PropertyInfo property, XName name)
        {
            this.property = property;
            Name = name;
            IsRequired = property.GetCustomAttribute<NotRequiredAttribute>(true) == null;
            IsExplicitCopy = property.GetCustomAttribute<ExplicitCopyAttribute>(true) != null;
        }

        /// <summary>
        /// The XML name: the [Schema] tag for an attribute, the child's tag for an element.
        /// </summary>
        public XName Name { get; }

        public string PropertyName => property.Name;

        public Type PropertyType => property.PropertyType;

        /// <summary>
        /// Every property counts as required unless it is marked [NotRequired].
        /// </summary>
        public bool IsRequired { get; }

        public bool IsExplicitCopy { get; }

        public T GetValue(ModelElement element) => (T)property.GetValue(element);

        public void SetValue(ModelElement element, T value) => property.SetValue(element, value);

        public T CreateNew() => (T)Activator.CreateInstance(property.PropertyType, true);
    }
}
