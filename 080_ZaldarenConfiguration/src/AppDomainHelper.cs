using System;
using System.Reflection;

namespace Zaldaren.Configuration
{
  /// <summary>
  /// Helpers for the application domains that the importers create.
  /// </summary>
  public static class AppDomainHelper
  {
    /// <summary>
    /// Records this domain's entry assembly as the entry assembly of <paramref name="domain"/>, so
    /// that code running there reads the same product, version and folder through
    /// <see cref="AssemblyEx"/>. The library is loaded into the domain from its own file, as the
    /// domain's base directory need not hold it.
    /// </summary>
    public static void SetDomainEntryAssembly(AppDomain domain)
    {
      var entryAssembly = AssemblyEx.GetEntryAssembly();
      if (entryAssembly is null)
        return;

      var setter = (EntryAssemblySetter)domain.CreateInstanceFromAndUnwrap(
        typeof(EntryAssemblySetter).Assembly.Location,
        typeof(EntryAssemblySetter).FullName!);
      setter.SetEntryAssembly(entryAssembly.Location);
    }

    internal sealed class EntryAssemblySetter : MarshalByRefObject
    {
      public void SetEntryAssembly(string location) => AssemblyEx.SetEntryAssembly(Assembly.LoadFrom(location));
    }
  }
}
