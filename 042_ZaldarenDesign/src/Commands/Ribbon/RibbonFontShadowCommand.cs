/*
 * Text shadow toggle that also listens for QuickStyleChanged events. Executing commits the slide
 * view, flips FormatterContext.TextShadow in a named undo group and then refreshes the command;
 * updating checks it from the current shadow state.
 */
using System.Drawing;
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands.Ribbon
{
    using Resources = Zaldaren.Design.Properties.Resources;
    public sealed class RibbonFontShadowCommand : RibbonFontBaseCommand
    {
        private RibbonFontShadowCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.FontShadow);
            QuickAccessKey = "4";
            Events |= ProjectEvent.QuickStyleChanged;
        }

        public override string ToolTipTitle
        {
            get { return Resources.RibbonFontShadowCommandToolTipTitle; }
        }

        protected override void OnExecute(params object[] values)
        {
            SlideView.Commit(false, true);

            using (UndoManager.BeginUndoGrouping(Resources.RibbonFontShadowCommandTransactionName))
            {
                // Only the flip itself is inside the undo group; the commit before it is not.
                FormatterContext.TextShadow = !FormatterContext.TextShadow;
            }

            // Requests an update straight after the toggle rather than waiting for an event.
            Update();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            Checked = FormatterContext.TextShadow;
            Enabled = Enabled && FormatterContext.SupportsFontStyle(Windows.Forms.Spelling.EditorFontStyle.TextShadow);
        }
    }
}
