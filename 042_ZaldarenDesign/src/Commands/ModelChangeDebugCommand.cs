/*
 * Uses reflection over every loaded assembly to split concrete IXElementCreator types into older
 * ones and those whose full name contains DataModel, then walks the older types that have no
 * DataModel counterpart.
 */
using System;
using System.Linq;
using System.Reflection;
using Zaldaren.Configuration;
using Zaldaren.Runtime.Serialization;
using Zaldaren.DataModel;

namespace Zaldaren.Design.Commands
{
    public sealed class ModelChangeDebugCommand : FeatureCommand
    {
        public override IFeature Feature => Features.ModelChangeDebug;

        public override string Text => "Model (Check)";

        public override string ToolTipTitle => String.Empty;

        /// <summary>
        /// When Overridden in a derived class, derived classes should implement all logic associated with execution of the command.
        /// </summary>
        /// <param name="values">Values associated with the operation of the command.</param>
        protected override void OnExecute(params object[] values)
        {
            // Types implementing INonSerializable, interfaces, abstract types and any type whose
            // name contains Experiment are left out.
            var serializableTypes = AppDomain.CurrentDomain.GetAssemblies().SelectMany(x => GetLoadableTypes(x)).Where(x => typeof(IXElementCreator).IsAssignableFrom(x) && !typeof(INonSerializable).IsAssignableFrom(x) && !x.IsInterface && !x.IsAbstract && !x.Name.Contains("Experiment")).ToList();
            var oldModels = serializableTypes.Where(t => !t.FullName.Contains("DataModel") && !typeof(IModelElementProvider).IsAssignableFrom(t));
            var newModels = serializableTypes.Where(t => t.FullName.Contains("DataModel"));

            // Matching is by simple Name only, so an older type Shapes.Foo is skipped when any
            // DataModel type is also named Foo.
            foreach (var oldType in oldModels.Where(oldType => newModels.FirstOrDefault(x => x.Name == oldType.Name) == null))
            {
            }
        }

        private static Type[] GetLoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                // When some types fail to load, the exception still carries those that loaded,
                // with null entries for the rest, which are dropped.
                return ex.Types.Where(t => t != null).ToArray();
            }
        }
    }
}
