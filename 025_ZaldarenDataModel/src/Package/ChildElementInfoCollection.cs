using System;
using System.Collections.Generic;
using System.Reflection;
using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Package
{
    /// <summary>
    /// The child element types a model type names through [ChildElementInfo] (its base classes'
    /// first), in order, and the factory that makes a child from its tag.
    /// </summary>
    internal sealed class ChildElementInfoCollection
    {
        private readonly List<Type> types = new List<Type>();
        private readonly Dictionary<string, Type> byTag = new Dictionary<string, Type>(StringComparer.Ordinal);

        public ChildElementInfoCollection(Type type)
        {
            var chain = new Stack<Type>();
            for (var current = type; current != null && current != typeof(object); current = current.BaseType)
            {
                chain.Push(current);
            }

            foreach (var current in chain)
            {
                foreach (var info in current.GetCustomAttributes<ChildElementInfoAttribute>(false))
                {
                    if (types.Contains(info.ElementType))
                    {
                        continue;
                    }

                    types.Add(info.ElementType);
                    var tag = info.ElementType.GetCustomAttribute<SchemaAttribute>(true)?.Tag;
                    // The first type registered under a tag wins; an abstract type cannot be made.
                    if (tag != null && !info.ElementType.IsAbstract && !byTag.ContainsKey(tag))
                    {
                        byTag.Add(tag, info.ElementType);
                    }
                }
            }
        }

        public IReadOnlyList<Type> Types => types;

        /// <summary>
        /// Position of a child type in the schema order; a subclass of a named type takes that
        /// type's position. -1 when the type is not named.
        /// </summary>
        public int IndexOf(Type childType)
        {
            for (var index = 0; index < types.Count; index++)
            {
                if (types[index].IsAssignableFrom(childType))
                {
                    return index;
                }
            }

            return -1;
        }

        /// <summary>
        /// Returns null for a tag that names no child type.
        /// </summary>
        public ModelElement Create(string name) =>
            byTag.TryGetValue(name, out var type) ? (ModelElement)Activator.CreateInstance(type, true) : null;
    }
}
