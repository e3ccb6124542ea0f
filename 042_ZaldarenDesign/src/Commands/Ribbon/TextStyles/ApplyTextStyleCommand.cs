/*
 * Ribbon menu entry that applies a chosen text style; Update builds its caption and tooltip for
 * each style before the menu shows it.
 */
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands.Ribbon.TextStyles
{
    public sealed class ApplyTextStyleCommand : BaseCommand, ITextStylesMenuCommand
    {
        private string toolTip;
        private string text;

        public override string Text
        {
            get
            {
                return text;
            }
        }

        public override string ToolTipTitle
        {
            get
            {
                return toolTip;
            }
        }

        protected override void OnExecute(params object[] values)
        {
            // The style to apply arrives as the second execute argument; the first argument is not
            // read here.
            RibbonTextStylesCommand.ApplyStyle((ITextStyle)values[1]);
        }

        protected override void OnUpdate()
        {

        }

        public void Update(ITextStyle textStyle, bool consistentSelection)
        {
            // Hyperlink styles get no apply entry, and caption and tooltip show the style's
            // display name.
            Visible = !textStyle.IsHyperlinkStyle;
            toolTip = string.Format(Design.Properties.Resources.ApplyTextStyleTooltip, textStyle.DisplayName);
            text = string.Format(Design.Properties.Resources.ApplyStyleX, textStyle.DisplayName);
        }
    }
}
