namespace Zaldaren.Windows.Forms.Metro
{
    using Zaldaren.Ribbon;

    /// <summary>
    /// Ribbon menu drawing defaults used by the ThreeSixty desktop application.
    /// </summary>
    public class ThreeSixtyRibbonMenuDrawingDefaults : IRibbonMenuDrawingDefaults
    {
        /// <summary>
        /// Each read returns a new WidgetEdges instance. The main menu has no margin, and
        /// separators are drawn.
        /// </summary>
        public Zaldaren.Ribbon.WidgetEdges ApplicationMenuPadding => new Zaldaren.Ribbon.WidgetEdges(1, 1, 1, 10);
        public Zaldaren.Ribbon.WidgetEdges MainMenuDefaultPadding => new Zaldaren.Ribbon.WidgetEdges(40, 5, 20, 5);
        public Zaldaren.Ribbon.WidgetEdges MainMenuDefaultMargin => Zaldaren.Ribbon.WidgetEdges.Empty;
        public bool DrawSeparators => true;
    }
}
