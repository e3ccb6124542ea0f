using System.Drawing;
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands.Ribbon
{
    using Resources = Zaldaren.Design.Properties.Resources;
    public class RibbonFontItalicCommand : RibbonFontBaseCommand
    {
        protected RibbonFontItalicCommand()
        {
            Shortcut = System.Windows.Forms.Shortcut.CtrlI;
            Image = StockResources.GetSharedImage(StockImages.Italic);
            QuickAccessKey = "2";
        }

        public override string ToolTipTitle
        {
            get { return Resources.RibbonFontItalicCommandToolTipTitle; }
        }

        protected override void OnExecute(params object[] values)
        {
            // A null Italic counts as false, so the toggle then turns italic on.
            var italic = !FormatterContext.Italic.GetValueOrDefault();

            //Create the undo event.
            using (UndoManager.BeginUndoGrouping(Resources.RibbonFontItalicCommandTransactionName))
            {
                // The context change and the inline edit share one undo group and undo together.
                FormatterContext.Italic = italic;

                CheckIfNeedInlineEdit(FontStyle.Italic, italic, document => document.Selection.Font.Italic = italic);
            }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            Checked = FormatterContext.Italic.GetValueOrDefault();
            Enabled = Enabled && FormatterContext.SupportsFontStyle(Windows.Forms.Spelling.EditorFontStyle.Italic);
        }
    }
}
