/*
 * Builds theme, master slide and layout objects from theme packages. The package factory is
 * resolved from the Autofac container on first use and then cached. Master slides and layouts are
 * read from the theme's own file when the theme has a filename, and from the project's package
 * otherwise. XPackageException is swallowed and turns into a null result.
 */
using System.Linq;
using Zaldaren.Configuration;
using Zaldaren.Document;
using Zaldaren.Document.Parts;
using Zaldaren.Package;
using Zaldaren.Runtime.Serialization;
using Autofac;

namespace Zaldaren.Design;

public static class ThemeFactory
{
    static IThemePackageFactory? themePackageFactory;
    static IThemePackageFactory ThemePackageFactory => themePackageFactory ??= ContainerFactoryBase.Container.Resolve<IThemePackageFactory>();
    /// <summary>
    /// Returns null when the package cannot be opened or raises XPackageException. The filename is
    /// stored on the theme so that later master slide and layout lookups reopen the same file.
    /// </summary>
    public static ITheme? CreateTheme(string filePath)
    {
        try
        {
            using var package = ThemePackageFactory.OpenThemePackage(filePath);
            if (package != null)
            {
                using var context = ThemePackageFactory.CreateStreamingContext(package);
                var themePart = package.MainPart.GetPartsOfType<ThemePart>().First();
                return new Theme(themePart.Document.Root!, context) { Filename = filePath };
            }
        }
        catch (XPackageException)
        {
        }
        return null;
    }
    /// <summary>
    /// A non-empty theme filename means the theme lives in its own package, which is opened and
    /// disposed here. Otherwise the project's package is used and is not disposed by this method.
    /// </summary>
    public static IMasterSlides? CreateMasterSlides(ProjectFile projectFile, ITheme theme)
    {
        if (!string.IsNullOrEmpty(theme.Filename))
        {
            using var package = ThemePackageFactory.OpenThemePackage(theme.Filename);
            return CreateMasterSlides(package, theme);
        }
        else
        {
            return CreateMasterSlides(projectFile.Package, theme);
        }
    }
    private static IMasterSlides? CreateMasterSlides(IPackage package, ITheme theme)
    {
        try
        {
            var themePart = package.MainPart.GetPartsOfType<ThemePart>().First();
            using var context = ThemePackageFactory.CreateStreamingContext(package);
            // The theme part is pushed so it is the current context entry while the mstrIdLst
            // element is read. The finally block pops it even if construction throws.
            context.Push(themePart);
            try
            {
                var xelement = themePart.Document.Root!.Element("mstrIdLst");
                return new MasterSlides(xelement!, context)
                {
                    Theme = theme
                };
            }
            finally
            {
                context.Pop();
            }
        }
        catch (XPackageException)
        {
        }
        return null;
    }
    public static ILayouts? CreateLayouts(ProjectFile projectFile, IMasterSlide masterSlide)
    {
        if (!string.IsNullOrEmpty(masterSlide.Theme.Filename)) //the theme is not embedded
        {
            using var package = ThemePackageFactory.OpenThemePackage(masterSlide.Theme.Filename);
            return CreateLayouts(package, masterSlide);
        }
        else
        {
            return CreateLayouts(projectFile.Package, masterSlide);
        }
    }
    private static ILayouts? CreateLayouts(IPackage package, IMasterSlide masterSlide)
    {
        try
        {
            // The layouts live in the part that the first theme part links to by the master
            // slide's PartId, and they are read from its layoutIdLst element.
            var part = package?.MainPart?.GetPartsOfType<ThemePart>()?.First()?.GetPartById(masterSlide.PartId);
            using var context = ThemePackageFactory.CreateStreamingContext(package!);
            context.Push(part!);
            try
            {
                return new Layouts(part!.Document.Root!.Element("layoutIdLst")!,
                    context)
                { MasterSlide = masterSlide };
            }
            finally
            {
                context.Pop();
            }
        }
        catch (XPackageException)
        {
        }
        return null;
    }
}
