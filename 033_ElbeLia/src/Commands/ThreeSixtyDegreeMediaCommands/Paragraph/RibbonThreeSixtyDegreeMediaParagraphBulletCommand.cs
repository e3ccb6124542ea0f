/*
 * Toggles a bulleted list in the edited text by sending "insertUnorderedList" through
 * OnFormatTaskAsync. The command shows as checked when the selection's list type is Unordered. Its
 * image switches to the right-to-left variant for right-to-left selections.
 */
using Zaldaren.Design.ThreeSixtyDegreeMedia;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model.Text;
using System.Threading.Tasks;

namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands.Paragraph
{
    public sealed class RibbonThreeSixtyDegreeMediaParagraphBulletCommand : RibbonThreeSixtyDegreeMediaParagraphCommand
    {
        internal RibbonThreeSixtyDegreeMediaParagraphBulletCommand()
        {
            Image = GetSharedImage(Zaldaren.Resources.StockImages.ShapeBulletsInList);
            QuickAccessKey = "U";
        }

        public override string ToolTipTitle => Zaldaren.Design.Properties.Resources.RibbonParagraphBulletCommandToolTipTitle;

        protected override async Task OnExecuteAsync(params object[] values)
        {
            await OnFormatTaskAsync("insertUnorderedList");
        }

        protected override void OnUpdate()
        {
            // Base update runs first because IsSelectionListType reads the Enabled value it
            // computes.
            base.OnUpdate();
            Checked = IsSelectionListType(SpanStyleListType.Unordered);
            // The image is recomputed on each update so it follows the text direction of the
            // current selection.
            Image = GetSharedImage(Zaldaren.Resources.StockImages.ShapeBulletsInList, Zaldaren.Resources.StockImages.ShapeBulletsOrNumberingInListRtl);
        }
    }
}
