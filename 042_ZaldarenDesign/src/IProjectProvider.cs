/*
 * Gives the open project and the current slide, embedded slide, scene, theme colors, color scheme
 * and fonts. Only CurrentEmbeddedSlide can be set.
 */
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;

namespace Zaldaren.Design
{
    /// <summary>
    /// Provides a project.
    /// </summary>
    public interface IProjectProvider
    {
        IProject Project { get; }

        ISlide CurrentSlide { get; }

        ISlideBase CurrentSlideBase { get; }

        ISlide CurrentEmbeddedSlide { get; set; }
        
        IScene CurrentScene { get; }

        IThemeColors CurrentThemeColors { get; }
        ThemeColorScheme CurrentThemeColorScheme { get; }
        IThemeFonts CurrentThemeFonts { get; }
    }
}
