using Zaldaren.Ribbon;

namespace Zaldaren.Windows.Forms.Metro
{
#nullable enable

    /// <summary>
    /// Spacing and separator settings that ribbon menus read when laying out and drawing.
    /// </summary>
    public interface IRibbonMenuDrawingDefaults
    {
        /// <summary>
        /// Default padding for application menu
        /// </summary>
        WidgetEdges ApplicationMenuPadding { get; }

        /// <summary>
        /// Default padding for mainmenu
        /// </summary>
        WidgetEdges MainMenuDefaultPadding { get; }

        /// <summary>
        /// Default margin for mainmenu
        /// </summary>
        WidgetEdges MainMenuDefaultMargin { get; }

        /// <summary>
        /// True to draw separator lines, false to not draw them.
        /// </summary>
        bool DrawSeparators { get; }
    }
}
