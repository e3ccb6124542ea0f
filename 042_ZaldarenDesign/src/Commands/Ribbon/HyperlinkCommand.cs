using Zaldaren.Configuration;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands.Ribbon
{
    /// <summary>
    /// Ribbon command for adding a hyperlink to the selected shape.
    /// </summary>
    public class HyperlinkCommand : RibbonHyperlinkCommand
    {
        protected HyperlinkCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.Hyperlink);
            Events = ProjectEvent.None;
            Shortcut = System.Windows.Forms.Shortcut.None;
        }

        public override string Text => Properties.Resources.AndHyperlinkDotDotDot;

        public override string ToolTipTitle => Resources.Properties.Resources.HyperlinkToolTip;

        /// <summary>
        /// When Overridden in a derived class, derived classes should implement all logic associated with Updating the state of the command
        /// </summary>
        protected override void OnUpdate()
        {
            // Shown whenever any shape is selected, but enabled only for exactly one shape that
            // allows hyperlinks.
            Visible = HasProject && EditingSlide && FormatterContext.Shapes.Count > 0;
            Enabled = Visible
                    && FormatterContext.Shapes.Count == 1
                    && FormatterContext.CanHyperlink;

            // While text is being edited, a Hyperlinks value is also needed.
            if (Enabled && EditingText)
            {
                Enabled = Hyperlinks != null;
            }
        }
    }
}
