/*
 * Creates or opens theme package files and builds a serialization context bound to a given
 * package.
 */
namespace Zaldaren.Design;

public interface IThemePackageFactory
{
    Zaldaren.Package.IPackage CreateThemePackage(string fileName);

    Zaldaren.Package.IPackage OpenThemePackage(string fileName);

    Zaldaren.Runtime.Serialization.IXContext CreateStreamingContext(Zaldaren.Package.IPackage themePackage);
}
