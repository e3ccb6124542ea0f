/*
 * Toggles the preview of the selected media in the 360-degree media editor. Each update copies the
 * editor's media-showing state into Checked, so executing shows hidden media or hides showing
 * media. The icon switches to audio play/pause images when the last selection was audio.
 */
using System.Threading.Tasks;
using Zaldaren.Design.ThreeSixtyDegreeMedia;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
using Zaldaren.Resources;

namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands.Media
{
    public sealed class RibbonThreeSixtyDegreeMediaPreviewCommand : ThreeSixtyDegreeMediaEditorAsyncCommand
    {
        /// <inheritdoc />
        public override string Text => Zaldaren.Design.Properties.Resources.Preview;

        /// <inheritdoc />
        public override string ToolTipTitle => Zaldaren.Design.Properties.Resources.PreviewCommandToolTipTitle;

        public RibbonThreeSixtyDegreeMediaPreviewCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.Play);
            // Adds shape selection changes to the project events this command reacts to, because
            // its enabled state and icon depend on the selection.
            Events |= Zaldaren.Design.Commands.ProjectEvent.ShapeSelectionChanged;
        }

        /// <inheritdoc />
        protected override sealed async Task OnExecuteAsync(params object[] values)
        {
            // Checked holds the state seen at the last update. ConfigureAwait(true) resumes on the
            // captured context, so the code after the await stays on the UI thread.
            if (!Checked)
            {
                await Editor.ShowMediaAsync(false).ConfigureAwait(true);
            }
            else
            {
                await Editor.HideMediaAsync().ConfigureAwait(true);
            }
        }

        /// <inheritdoc />
        protected override void OnUpdate()
        {
            base.OnUpdate();
            Checked = CommandConditions.IsMediaShowing;
            // Example: while media is showing, the command stays enabled with nothing selected, so
            // the preview can still be hidden.
            Enabled = CommandConditions.AreModeCommandsEnabled(CommandConditions.Requires.None, ThreeSixtyDegreeMediaEditorMode.Default, ThreeSixtyDegreeMediaEditorMode.InsertingMarker) && (Checked || CommandConditions.IsMediaSelected);

            // Audio selections show a pause image while playing and an audio image otherwise;
            // every other selection uses Play.
            if (CommandConditions.IsLastSelected(MediaSelectionType.Audio))
            {
                Image = Checked ? StockResources.GetSharedImage(StockImages.AudioPauseLarge) : StockResources.GetSharedImage(StockImages.AudioLarge);
            }
            else
            {
                Image = StockResources.GetSharedImage(StockImages.Play);
            }
        }
    }
}
