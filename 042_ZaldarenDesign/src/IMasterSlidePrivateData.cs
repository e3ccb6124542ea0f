/*
 * Exposes the theme fonts kept as a master slide's private data.
 */
using Zaldaren.Drawing.Theme;

namespace Zaldaren.Design;

public interface IMasterSlidePrivateData
{
    #region properties
    IThemeFonts Fonts { get; }
    #endregion
}
