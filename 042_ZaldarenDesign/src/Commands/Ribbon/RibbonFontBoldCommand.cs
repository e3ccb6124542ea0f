/*
 * Bold toggle on Ctrl+B, derived from RibbonFontBaseCommand: executing flips bold on the formatter
 * context and in any inline text box edit within one undo step, and updating mirrors the current
 * bold state.
 */
using System.Drawing;
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands.Ribbon
{
    using Resources = Zaldaren.Design.Properties.Resources;
    public class RibbonFontBoldCommand : RibbonFontBaseCommand
    {
        protected RibbonFontBoldCommand()
        {
            Shortcut = System.Windows.Forms.Shortcut.CtrlB;
            Image = StockResources.GetSharedImage(StockImages.Bold);
            QuickAccessKey = "1";
        }

        public override string ToolTipTitle
        {
            get { return Resources.RibbonFontBoldCommandToolTipTitle; }
        }

        protected override void OnExecute(params object[] values)
        {
            // A null Bold counts as false, so the toggle then turns bold on.
            var bold = !FormatterContext.Bold.GetValueOrDefault();

            //Create the undo event.
            using (UndoManager.BeginUndoGrouping(Resources.RibbonFontBoldCommandTransactionName))
            {
                // The context change and the inline edit sit in the same undo group, so one undo
                // reverts both.
                FormatterContext.Bold = bold;

                CheckIfNeedInlineEdit(FontStyle.Bold, bold, document => document.Selection.Font.Bold = bold);
            }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            Checked = FormatterContext.Bold.GetValueOrDefault();
            Enabled = Enabled && FormatterContext.SupportsFontStyle(Windows.Forms.Spelling.EditorFontStyle.Bold);
        }
    }
}
