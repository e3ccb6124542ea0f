using System;
using System.Linq;
using System.Reflection;

namespace Zaldaren.ThreeSixty.Remoting.Model
{
    /// <summary>
    /// Remoting sends type names without versions, and the other process may name an assembly in
    /// another version than the one loaded here: a request for an assembly that is already loaded
    /// under the same simple name is answered with that assembly. Lives as long as the container.
    /// </summary>
    public sealed class AssemblyResolver : IDisposable
    {
        public AssemblyResolver()
        {
            AppDomain.CurrentDomain.AssemblyResolve += OnAssemblyResolve;
        }

        public void Dispose()
        {
            AppDomain.CurrentDomain.AssemblyResolve -= OnAssemblyResolve;
        }

        private static Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
        {
            var name = new AssemblyName(args.Name).Name;
            return AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(assembly => string.Equals(assembly.GetName().Name, name, StringComparison.OrdinalIgnoreCase));
        }
    }
}
