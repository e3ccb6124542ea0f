/*
 * Deletes the editor's selected caption. It is enabled only while the editor reports a caption
 * under the playhead and media is not loading.
 */
using Zaldaren.ClosedCaptionsEditor.View;

namespace Zaldaren.ClosedCaptionsEditor.Commands
{
    /// <summary>
    /// User command to delete the selected caption.
    /// </summary>
    public sealed class DeleteCaptionCommand : BaseCommand
    {
        private readonly IEditor editor;

        public DeleteCaptionCommand(MediaLoadingState mediaLoadingState, IEditor editor) : base(mediaLoadingState)
        {
            this.editor = editor;
        }

        protected override bool CanExecute()
        {
            return editor.IsCaptionUnderPlayhead;
        }

        protected override void OnExecute(object parameter)
        {
            editor.DeleteSelectedCaption();
        }
    }
}
