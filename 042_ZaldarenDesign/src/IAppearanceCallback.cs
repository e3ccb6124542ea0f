/*
 * Defines what an appearance asks of its host: the undo manager, assets, slide, slide size and
 * slide appearance, theme colours, colour scheme and pen alignment. The host also answers
 * default-appearance and effect-support queries, maps cap types, and is notified both as an
 * appearance changes and after it has changed.
 */
using System.Drawing.Drawing2D;
using Zaldaren.Enums;
using System.Drawing;
using Zaldaren.Drawing.Theme;
using Zaldaren.Undo;
namespace Zaldaren.Design;

public interface IAppearanceCallback
{
    IUndoManager UndoManager { get; }
    IAssets Assets { get; }

    ISlideBase Slide { get; }

    IAppearance GetDefaultAppearance(IAppearance sender, AppearanceDefault prop);

    IAppearance SlideAppearance { get; }

    Size SlideSize { get; }

    IThemeColors ThemeColors { get; }

    ThemeColorScheme ColorScheme { get; }

    PenAlignment PenAlignment { get; }

    bool IsShapeStateAppearance { get; }

    CapType GetCapType(CapType capType);
    bool SupportsEffect(VisualEffect effect);
    void OnAppearanceChanging(AppearanceChangeEventArgs e);
    void OnAppearanceChanged(AppearanceChangeEventArgs e);
}
