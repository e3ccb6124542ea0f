using System.IO;
using Zaldaren.Package;

namespace Zaldaren.IO.PackagingShim;

/// <summary>
/// Opens an Open Packaging Conventions file (System.IO.Packaging) as an <see cref="IPersistedPackage"/>.
/// </summary>
public static class PackageShim
{
    public static IPersistedPackage Open(string path) => Open(path, FileMode.Open, FileAccess.Read, FileShare.Read);

    public static IPersistedPackage Open(string path, FileMode packageMode, FileAccess packageAccess, FileShare packageShare)
    {
        return new PersistedPackage(System.IO.Packaging.Package.Open(path, packageMode, packageAccess, packageShare), packageAccess);
    }
}
