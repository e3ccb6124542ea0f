using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Package
{
    /// <summary>
    /// The attribute or element properties of a type bound to one element, read by position or by
    /// XML name.
    /// </summary>
    internal readonly struct ElementPropertyCollection<T> : IEnumerable<ElementPropertyCollection<T>.PropertyEntry> where T : class
    {
        private readonly ElementPropertyList<T> properties;
        private readonly ModelElement element;

        public ElementPropertyCollection(ElementPropertyList<T> properties, ModelElement element)
        {
            this.properties = properties;
            this.element = element;
        }

        public int Length => properties.Count;

        public PropertyEntry this[int index] => new PropertyEntry(properties[index], element);

        /// <summary>
        /// An unknown name gives a nil entry (IsNil is true).
        /// </summary>
        public PropertyEntry this[XName name]
        {
            get
            {
                foreach (var property in properties)
                {
                    if (property.Name == name)
                    {
                        return new PropertyEntry(property, element);
                    }
                }

                return default;
            }
        }

        public IEnumerator<PropertyEntry> GetEnumerator()
        {
            foreach (var property in properties)
            {
                yield return new PropertyEntry(property, element);
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public readonly struct PropertyEntry
        {
            private readonly ModelElement element;

            internal PropertyEntry(ElementProperty<T> property, ModelElement element)
            {
                Property = property;
                this.element = element;
            }

            public ElementProperty<T> Property { get; }

            public bool IsNil => Property == null;

            public bool? IsRequired => Property?.IsRequired;

            public T Value => Property?.GetValue(element);

            /// <summary>
            /// An attribute has a value when its SimpleType holds one; an element when it is set.
            /// </summary>
            public bool HasValue => Value is SimpleType simple ? simple.HasValue : Value != null;

            public void SetValue(T value) => Property.SetValue(element, value);
        }
    }
}
