using Zaldaren.Design;
using Zaldaren.Design.Document;
using Zaldaren.Package;
using Zaldaren.Runtime.Serialization;

namespace ElbeLia;

/// <summary>
/// Opens and creates theme files as <see cref="StoryThemePackage"/>s, and reads and writes them
/// through a theme streaming context.
/// </summary>
public sealed class StoryThemePackageFactory : IThemePackageFactory
{
    public IPackage CreateThemePackage(string fileName) => StoryThemePackage.Create(fileName);

    public IPackage OpenThemePackage(string fileName) => StoryThemePackage.OpenReadOnly(fileName);

    public IXContext CreateStreamingContext(IPackage themePackage) => new XStreamingContext(themePackage, XContextState.Theme);
}
