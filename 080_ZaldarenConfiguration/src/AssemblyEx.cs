using System.IO;
using System.Reflection;

namespace Zaldaren.Configuration
{
  public static class AssemblyEx
  {
    private static Assembly? entryAssembly;

    /// <summary>
    /// Only the first assembly recorded is kept; later calls with a different assembly are ignored
    /// and do not move the working directory.
    /// </summary>
    public static void SetEntryAssembly(Assembly assembly)
    {
      if (ReferenceEquals(assembly, entryAssembly))
        return;

      // already set
      if (entryAssembly is not null)
        return;

      entryAssembly = assembly;
      // Sets the working directory to the folder holding the assembly file, so relative paths
      // resolve beside it.
      WorkingDirectoryHelper.SetWorkingDirectory(Path.GetDirectoryName(assembly.Location)!);
    }

    public static Assembly? GetEntryAssembly()
    {
      if (entryAssembly is not null)
      {
        return entryAssembly;
      }

      // Falls back to the runtime's entry assembly when none was recorded.
      return Assembly.GetEntryAssembly();
    }

    public static string? GetEntryAssemblyProductName() => Internal.AssemblyHelpers.GetAssemblyProductName(GetEntryAssembly());

    public static string? GetEntryAssemblyInformationalVersion() => Internal.AssemblyHelpers.GetAssemblyInformationalVersion(GetEntryAssembly());

    public static string? GetEntryAssemblyLocation() => GetEntryAssembly()!.Location;

    /// <summary>
    /// Wrapper around the Assembly.GetEntryAssembly().GetName().Version call
    /// </summary>
    /// <returns>A Version instance</returns>
    public static System.Version GetEntryAssemblyVersion() => GetEntryAssembly()!.GetName().Version!;

    /// <summary>
    /// Determine if the assembly is in the reference assemblies <paramref name="assemblyName"/>
    ///
    /// This should only be used to check reference assemblies, not dynamically loaded ones
    ///
    /// </summary>
    public static bool AssemblyIsAvailable(AssemblyName assemblyName)
    {
      // Only a missing file counts as unavailable; other load failures propagate to the caller.
      try
      {
        Assembly.Load(assemblyName);
        return true;
      }
      catch (FileNotFoundException)
      {
        return false;
      }
    }
  }
}
