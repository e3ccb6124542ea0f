/*
 * Read-only theme colors, reached through ISlideBase.SlideBasePrivateData.
 */
namespace Zaldaren.Design;

public interface ISlideBasePrivateData
{
    Zaldaren.Drawing.Theme.IThemeColors Colors { get; }
}
