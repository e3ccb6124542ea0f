#region Imports

using System;
using Zaldaren.Drawing.Theme;

#endregion

namespace Zaldaren.Design.UI.Ribbon.Popups;

/// <summary>
/// Provides data for the <c>ThemeFontsSelected</c>
/// events.
/// </summary>
public sealed class ThemeFontsEventArgs : EventArgs
{
    #region Constructors and Destructor

    /// <summary>
    /// Initializes a new instance of a
    /// <see cref="ThemeFontsEventArgs"/> class.
    /// </summary>
    public ThemeFontsEventArgs(IThemeFonts fonts, ThemeApplyTo applyTo)
    {
        // Both values are stored as given; null fonts are not rejected here.
        this.Fonts = fonts;
        this.ApplyTo = applyTo;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets the IThemeFonts.
    /// </summary>
    public IThemeFonts Fonts { get; }

    /// <summary>
    /// Gets the theme apply to enumeration.
    /// </summary>
    public ThemeApplyTo ApplyTo { get; }

    #endregion
}
