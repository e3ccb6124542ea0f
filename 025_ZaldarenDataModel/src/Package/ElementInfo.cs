using System;
using System.Reflection;

namespace Zaldaren.DataModel.Package
{
    /// <summary>
    /// The model type and its [Schema] tag (null for a type that has none, such as an abstract
    /// base).
    /// </summary>
    internal sealed class ElementInfo
    {
        public ElementInfo(Type type)
        {
            Type = type;
            Schema = type.GetCustomAttribute<SchemaAttribute>(true);
        }

        public Type Type { get; }

        public SchemaAttribute Schema { get; }
    }
}
