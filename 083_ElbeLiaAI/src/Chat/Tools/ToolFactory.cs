/*
 * Builds a catalog of every tool registered in the Autofac container when it is constructed. Each
 * entry holds the tool's name, its description, and a flat map of descriptions for its argument
 * properties. A creator delegate is also stored, keyed by name. FillProperties walks the argument
 * type recursively to produce dotted property paths. CreateTool later resolves a tool from the
 * container by the stored type, so the container must already be built when the factory is
 * constructed.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Autofac;
using Zaldaren.Configuration;
using ElbeLia.AI.Chat.ProjectModel;

namespace ElbeLia.AI.Chat.Tools
{
    internal sealed class ToolFactory : IToolFactory
    {
        private const string ItemsPropertyName = "Items";
        /// <summary>
        /// Name lookups ignore case, so two tools whose names differ only in case make Add in the
        /// constructor throw.
        /// </summary>
        private readonly Dictionary<string, Func<ITool>> toolCreators =
            new Dictionary<string, Func<ITool>>(StringComparer.OrdinalIgnoreCase);
        private readonly List<ToolDefaults> toolDefaults = new List<ToolDefaults>();

        public ToolFactory()
        {
            foreach (var tool in ContainerFactoryBase.Container.Resolve<IEnumerable<ITool>>())
            {
                var description = tool.GetType().GetDescriptionAttribute() ?? "Missing default description";
                var properties = new Dictionary<string, string>();
                FillProperties(string.Empty, tool.ArgType, properties);
                var defaults = new ToolDefaults(tool.Name, description, properties);
                toolDefaults.Add(defaults);
                toolCreators.Add(tool.Name, () => (ITool)ContainerFactoryBase.Container.Resolve(tool.GetType()));
            }

            toolDefaults.Sort((a, b) => string.Compare(a.Name, b.Name, StringComparison.OrdinalIgnoreCase));
        }

        private static void FillProperties(string path, Type? type, Dictionary<string, string> descriptions)
        {
            // A null type adds no entries. For example, an array property Files whose elements
            // have a Path property yields the keys Files and Files.Items.Path.
            foreach (var property in type?.GetProperties() ?? Array.Empty<PropertyInfo>())
            {
                var ignore = property.GetCustomAttribute<SchemaIgnoreAttribute>();
                if (ignore != null) continue;
                var propertyPath = string.IsNullOrEmpty(path) ? property.Name : $"{path}.{property.Name}";
                var description = property.GetDescriptionAttribute();
                descriptions[propertyPath] = description;
                // Only reference types other than string are descended into, so value types stay
                // leaf entries.
                if (property.PropertyType.IsClass && property.PropertyType != typeof(string))
                {
                    var propertyType = property.PropertyType;
                    if (propertyType.IsArray)
                    {
                        propertyPath = $"{propertyPath}.{ItemsPropertyName}";
                        var elementType = propertyType.GetElementType();
                        if (elementType != null) propertyType = elementType;
                    }

                    FillProperties(propertyPath, propertyType, descriptions);
                }
            }
        }

        public IReadOnlyList<ToolDefaults> ToolDefaults => toolDefaults.AsReadOnly();

        public ITool? CreateTool(string name)
        {
            // Unknown names return null rather than throwing.
            if (!toolCreators.TryGetValue(name, out var creator)) return null;
            return creator();
        }
    }
}
