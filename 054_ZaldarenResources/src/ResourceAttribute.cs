/*
 * Marks an enum field with the manifest resource name to use in place of the field's own name. It
 * can also name the assembly that holds that resource.
 */
using System;
using System.Reflection;

namespace Zaldaren.Resources
{
	[AttributeUsage(AttributeTargets.Field)]
    public sealed class ResourceAttribute : Attribute
    {
        public string AssemblyName { get; private set; }
        public ResourceAttribute(string name, string assemblyName) : this(name)
        {
            AssemblyName = assemblyName;
        }
        public string Name { get; private set; }
        public ResourceAttribute(string name)
        {
            Name = name;
            AssemblyName = String.Empty;
        }

        public Assembly Assembly
        {
            get
            {
                // Matches a loaded assembly's simple name, ignoring case. With no name, or no
                // loaded match, it falls back to the assembly that contains this code.
                Assembly tempAssembly = AssemblyName.Length > 0 ? Array.Find(AppDomain.CurrentDomain.GetAssemblies(),
                    delegate(Assembly candidate) { return candidate.GetName().Name.Equals(AssemblyName, StringComparison.OrdinalIgnoreCase); })
                    : null;
                if (tempAssembly == null)
                {
                    tempAssembly = Assembly.GetExecutingAssembly();
                }
                return tempAssembly;
            }
        } 
    }
}
