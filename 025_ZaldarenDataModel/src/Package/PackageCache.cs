using System;
using System.Collections.Concurrent;

namespace Zaldaren.DataModel.Package
{
    /// <summary>
    /// Holds the ElementData of each model type, built by reflection the first time a model of
    /// that type is made.
    /// </summary>
    internal sealed class PackageCache
    {
        public static PackageCache Cache { get; } = new PackageCache();

        private readonly ConcurrentDictionary<Type, ElementData> elementData = new ConcurrentDictionary<Type, ElementData>();

        private PackageCache()
        {
        }

        public ElementData ParseElementData(ModelElement element) => elementData.GetOrAdd(element.GetType(), type => new ElementData(type));
    }
}
