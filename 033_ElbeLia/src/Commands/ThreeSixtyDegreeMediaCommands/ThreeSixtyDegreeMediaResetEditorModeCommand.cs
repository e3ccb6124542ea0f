/*
 * Moves focus away from markers and then resets the 360-degree editor's mode. The reset is skipped
 * while media is showing. The command's text is its type name, and it is enabled whenever the
 * 360-degree editor is active.
 */
using Zaldaren.Design.ThreeSixtyDegreeMedia;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
using System.Threading.Tasks;

namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands
{
    sealed class ThreeSixtyDegreeMediaResetEditorModeCommand : ThreeSixtyDegreeMediaEditorAsyncCommand
    {
        public override string Text => nameof(ThreeSixtyDegreeMediaResetEditorModeCommand);

        public override string ToolTipTitle => string.Empty;

        /// <summary>
        /// Focus moves to the editor first; the mode is then reset except while a marker's media is
        /// showing.
        /// </summary>
        protected override async Task OnExecuteAsync(params object[] values)
        {
            await Editor.SetFocusAsync(MarkerFocus.None).ConfigureAwait(false);
            
            if (!CommandConditions.IsMediaShowing)
            {
                await Editor.ResetEditorModeAsync().ConfigureAwait(false);
            }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            // This replaces whatever Enabled value the base update computed.
            Enabled = CommandConditions.IsInThreeSixtyDegreeEditor;
        }
    }
}
