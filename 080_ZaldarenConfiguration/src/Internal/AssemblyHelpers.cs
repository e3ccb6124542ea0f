using System.Reflection;
using System.Linq;

namespace Zaldaren.Configuration.Internal;

/// <summary>
/// Contains methods that aid in retrieving assembly information.
/// </summary>
internal static class AssemblyHelpers
{
    /// <summary>
    /// Returns the value of <see cref="AssemblyProductAttribute"/> for an assembly, or the assembly name if it is not present.
    /// </summary>
    /// <param name="assembly">
    /// The assembly.
    /// </param>
    /// <returns>
    /// The assembly product name.
    /// </returns>
    internal static string GetAssemblyProductName(Assembly assembly)
    {
        // A null or empty Product falls back to the simple assembly name.
        AssemblyProductAttribute? assemblyProduct = GetAssemblyAttribute<AssemblyProductAttribute>(assembly);
        return assemblyProduct == null || string.IsNullOrEmpty(assemblyProduct.Product)
            ? assembly.GetName().Name
            : assemblyProduct.Product;
    }

    /// <summary>
    /// Returns the value of <see cref="AssemblyInformationalVersionAttribute"/> for an assembly, or the assembly's <see cref="Version"/> if it is not present.
    /// </summary>
    /// <param name="assembly">The assembly.</param>
    /// <returns>The assembly informational version.</returns>
    internal static string GetAssemblyInformationalVersion(Assembly assembly)
    {
        AssemblyInformationalVersionAttribute? informationalVersion =
            GetAssemblyAttribute<AssemblyInformationalVersionAttribute>(assembly);
        // Throws if the assembly name has no version.
        return informationalVersion == null ? assembly.GetName().Version!.ToString() : informationalVersion.InformationalVersion;
    }

    /// <summary>
    /// The search is inherited, and the first match wins when there are several.
    /// </summary>
    private static T? GetAssemblyAttribute<T>(Assembly assembly) => assembly.GetCustomAttributes(typeof(T), true).OfType<T>().FirstOrDefault();
}
