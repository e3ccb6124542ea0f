using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Linq;
using Zaldaren.DataModel.SimpleTypes;

namespace Zaldaren.DataModel.Package
{
    /// <summary>
    /// What a model type reads and writes: its tag, its attribute properties, its child element
    /// properties and its child element types. Built once per type (see PackageCache).
    /// </summary>
    internal sealed class ElementData
    {
        public ElementData(Type type)
        {
            Info = new ElementInfo(type);
            Children = new ChildElementInfoCollection(type);

            var attributes = new List<ElementProperty<SimpleType>>();
            var elements = new List<ElementProperty<ModelElement>>();

            var chain = new Stack<Type>();
            for (var current = type; current != null && current != typeof(object); current = current.BaseType)
            {
                chain.Push(current);
            }

            foreach (var current in chain)
            {
                foreach (var property in current.GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    if (property.GetIndexParameters().Length != 0 || !property.CanRead || !property.CanWrite)
                    {
                        continue;
                    }

                    if (typeof(SimpleType).IsAssignableFrom(property.PropertyType))
                    {
                        var schema = property.GetCustomAttribute<SchemaAttribute>(true);
                        if (schema != null)
                        {
                            // A property that hides or overrides one of its base keeps the base's
                            // place in the order.
                            var name = XName.Get(schema.Tag);
                            var index = attributes.FindIndex(p => p.Name == name);
                            var entry = new ElementProperty<SimpleType>(property, name);
                            if (index >= 0)
                            {
                                attributes[index] = entry;
                            }
                            else
                            {
                                attributes.Add(entry);
                            }
                        }
                    }
                    else if (typeof(ModelElement).IsAssignableFrom(property.PropertyType))
                    {
                        var tag = property.PropertyType.GetCustomAttribute<SchemaAttribute>(true)?.Tag ?? property.Name;
                        var index = elements.FindIndex(p => p.PropertyName == property.Name);
                        var entry = new ElementProperty<ModelElement>(property, XName.Get(tag));
                        if (index >= 0)
                        {
                            elements[index] = entry;
                        }
                        else
                        {
                            elements.Add(entry);
                        }
                    }
                }
            }

            RawAttributes = new ElementPropertyList<SimpleType>(attributes);
            RawElements = new ElementPropertyList<ModelElement>(elements);
        }

        public ElementInfo Info { get; }

        public ChildElementInfoCollection Children { get; }

        public ElementPropertyList<SimpleType> RawAttributes { get; }

        public ElementPropertyList<ModelElement> RawElements { get; }
    }
}
