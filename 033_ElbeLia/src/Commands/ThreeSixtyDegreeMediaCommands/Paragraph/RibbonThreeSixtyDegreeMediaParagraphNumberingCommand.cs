/*
 * Toggles a numbered list by sending "insertOrderedList" through OnFormatTaskAsync. It shows as
 * checked when the selection's list type is Ordered, and it uses the RTL numbering image for
 * right-to-left selections.
 */
using Zaldaren.Design.ThreeSixtyDegreeMedia;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model.Text;
using System.Threading.Tasks;

namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands.Paragraph
{
    public sealed class RibbonThreeSixtyDegreeMediaParagraphNumberingCommand : RibbonThreeSixtyDegreeMediaParagraphCommand
    {
        internal RibbonThreeSixtyDegreeMediaParagraphNumberingCommand()
        {
            Image = GetSharedImage(Zaldaren.Resources.StockImages.ParagraphNumbering);
            QuickAccessKey = "N";
        }

        public override string ToolTipTitle => Zaldaren.Design.Properties.Resources.ThreeSixtyDegreeMediaMarkerNumberingCommandToolTipTitle;

        protected override async Task OnExecuteAsync(params object[] values)
        {
            await OnFormatTaskAsync("insertOrderedList");
        }

        protected override void OnUpdate()
        {
            // Base update runs first because IsSelectionListType depends on the Enabled value it
            // sets.
            base.OnUpdate();
            Checked = IsSelectionListType(SpanStyleListType.Ordered);
            // Refreshed on each update so that the icon follows the current selection's direction.
            Image = GetSharedImage(Zaldaren.Resources.StockImages.ParagraphNumbering, Zaldaren.Resources.StockImages.ParagraphNumberingRtl);
        }
    }
}
