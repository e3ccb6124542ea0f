/*
 * Saves the editor's current camera angle as the initial view. The command is enabled only in
 * SettingInitialCameraAngle mode, and its text is its type name.
 */
using Zaldaren.Design.ThreeSixtyDegreeMedia;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
using System.Threading.Tasks;

namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands
{
    sealed class ThreeSixtyDegreeMediaSaveInitialViewCommand : ThreeSixtyDegreeMediaEditorAsyncCommand
    {
        public override string Text => nameof(ThreeSixtyDegreeMediaSaveInitialViewCommand);

        public override string ToolTipTitle => string.Empty;

        protected override async Task OnExecuteAsync(params object[] values)
        {
            await Editor.SaveInitialCameraAngleAsync().ConfigureAwait(false);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            // This replaces the base Enabled value, so the mode alone decides availability.
            Enabled = CommandConditions.IsMode(ThreeSixtyDegreeMediaEditorMode.SettingInitialCameraAngle);
        }
    }
}
