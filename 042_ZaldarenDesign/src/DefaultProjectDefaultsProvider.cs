
/*
 * Supplies the current project's default theme content master, or null when there is no project or
 * theme.
 */
namespace Zaldaren.Design;


public sealed class DefaultProjectDefaultsProvider : IProjectDefaultsProvider
{
    public IMasterSlide? DefaultContentMaster => ProjectProvider.Current?.DefaultTheme?.DefaultContentMaster;
}
