/*
 * Adds a new caption through the editor. It is enabled only when the editor reports that a new
 * caption can be added and no media is loading.
 */
using Zaldaren.ClosedCaptionsEditor.View;

namespace Zaldaren.ClosedCaptionsEditor.Commands
{
    /// <summary>
    /// User command to add a new caption.
    /// </summary>
    public sealed class InsertCaptionCommand : BaseCommand
    {
        private readonly IEditor editor;

        public InsertCaptionCommand(MediaLoadingState mediaLoadingState, IEditor editor) : base(mediaLoadingState)
        {
            this.editor = editor;
        }

        protected override bool CanExecute()
        {
            return editor.CanAddNewCaption;
        }

        protected override void OnExecute(object parameter)
        {
            editor.InsertCaption();
        }
    }
}
