/*
 * Resolves a serialized type by its name alone, ignoring the recorded assembly name and version.
 * It asks each loaded assembly for the type, returns the first match, and returns null when no
 * assembly has it.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal
{
    using System;
    using System.Linq;
    using System.Runtime.Serialization;

    internal sealed class VersionIgnorantSerializationBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            // ReSharper disable once LoopCanBeConvertedToQuery
            return AppDomain
               .CurrentDomain
               .GetAssemblies()
               .Select(a => a.GetType(typeName))
               .FirstOrDefault(t => t != null);
        }
    }
}
