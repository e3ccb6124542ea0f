/*
 * Sets the editor's display language to the language passed as the command parameter, and is
 * enabled whenever media is not loading.
 */
using Zaldaren.ClosedCaptionsEditor.View;
using Zaldaren.Translation;

namespace Zaldaren.ClosedCaptionsEditor.Commands
{
    /// <summary>
    /// User command to switch editing culture.
    /// </summary>
    public sealed class ChangeCultureCommand : BaseCommand
    {
        private readonly IEditor editor;

        public ChangeCultureCommand(MediaLoadingState mediaLoadingState, IEditor editor) : base(mediaLoadingState)
        {
            this.editor = editor;
        }

        protected override bool CanExecute()
        {
            return true;
        }

        protected override void OnExecute(object parameter)
        {
            // The parameter must be an ILanguage, otherwise the cast throws.
            editor.DisplayLanguage = (ILanguage)parameter;
        }
    }
}
