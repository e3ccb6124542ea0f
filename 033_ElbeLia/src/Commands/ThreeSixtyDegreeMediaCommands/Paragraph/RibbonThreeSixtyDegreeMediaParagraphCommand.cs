/*
 * Serves as the base for paragraph formatting commands in the 360-degree editor. They are enabled
 * only in text-editing mode with a selection that supports paragraphs. Helpers send a format
 * command to the editor, compare the selection's list type, and pick a stock image based on text
 * direction.
 */
using Zaldaren.Design.ThreeSixtyDegreeMedia;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model.Text;
using Zaldaren.Resources;
using System.Threading.Tasks;

namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands.Paragraph
{
    public abstract class RibbonThreeSixtyDegreeMediaParagraphCommand : ThreeSixtyDegreeMediaEditorAsyncCommand
    {
        public override string Text => string.Empty;

        protected override void OnUpdate()
        {
            base.OnUpdate();
            // This is combined with the base result. A null Selection compares unequal to true and
            // disables the command.
            Enabled = Enabled && CommandConditions.IsMode(ThreeSixtyDegreeMediaEditorMode.EditingText) &&
                      Editor.Selection?.SupportsParagraphs == true;
        }

        protected async Task OnFormatTaskAsync(string formatCommand)
        {
            // ConfigureAwait(true) resumes on the captured context after formatting.
            await Editor.FormatTextAsync(formatCommand).ConfigureAwait(true);
        }

        protected bool IsSelectionListType(SpanStyleListType listType)
        {
            // Enabled is checked first; it is false when Selection is null, so Selection is not
            // read in that case.
            return Enabled && Editor.Selection.SpanStyle.ListType == listType;
        }

        protected System.Drawing.Image GetSharedImage(StockImages image, StockImages? whenRtl = null)
        {
            // Without an RTL image, the base image is always used. With one, the RTL image is
            // chosen only when the selection is right-to-left; a null editor or selection gives
            // the base image.
            return whenRtl == null
                ? StockResources.GetSharedImage(image)
                : StockResources.GetSharedImage(Editor?.Selection?.IsRightToLeft is true
                    ? whenRtl.Value
                    : image);
        }

        protected RibbonThreeSixtyDegreeMediaParagraphCommand()
        {
        }
    }
}
