/*
 * Runs the import dialog for a recording. It builds a ScreenRecorder2ImportDialogViewModel from
 * the current project's slide and scenes, shows the dialog made by the injected factory centered
 * over the main form, and converts the result. Ask serves a fresh recording and always yields a
 * decision, while AskToInsert serves an existing recording and yields a choice or null. The
 * message methods forward to ScreenRecorder2ImportMessages.
 */
using System;
using System.Windows.Forms;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media;
using Zaldaren.Design;
using Zaldaren.ScreenRecorder.Model;

namespace ElbeLia.ScreenRecorder2
{
    internal sealed class ScreenRecorder2ImportPrompt : IScreenRecorder2ImportPrompt
    {
        private readonly Func<ScreenRecorder2ImportDialogViewModel, ScreenRecorder2ImportDialog> createDialog;

        public ScreenRecorder2ImportPrompt(Func<ScreenRecorder2ImportDialogViewModel, ScreenRecorder2ImportDialog> createDialog)
        {
            // The factory is called once per prompt, each time with a newly built view model.
            this.createDialog = createDialog;
        }

        public ScreenRecorder2ImportDecision Ask(RecordingCompletedArgs args)
        {
            // Without a project, the scene list is null, which the view model treats as empty.
            ScreenRecorder2ImportDialogViewModel viewModel = new ScreenRecorder2ImportDialogViewModel(
                args,
                ProjectProvider.CurrentSlideBase != null,
                ProjectProvider.Current?.Scenes.ToList(),
                ProjectProvider.CurrentScene);
            ScreenRecorder2ImportDialog dialog = createDialog(viewModel);
            // Only a true dialog result counts as inserted. A false or null result goes to
            // ToDecision(false), which returns the stored leave decision or SaveForLater.
            return viewModel.ToDecision(dialog.ShowCenteredDialog(ProgramState.MainForm.Handle) == true);
        }

        /// <summary>
        /// Asks where an existing recording should be inserted and returns the choice, or
        /// <c>null</c> if the user cancelled the dialog.
        /// </summary>
        public ScreenRecorder2ImportChoice AskToInsert(RecordingCompletedArgs args, ImageSource poster)
        {
            ScreenRecorder2ImportDialogViewModel viewModel = new ScreenRecorder2ImportDialogViewModel(
                args,
                ProjectProvider.CurrentSlideBase != null,
                ProjectProvider.Current?.Scenes.ToList(),
                ProjectProvider.CurrentScene,
                isNewRecording: false,
                poster: poster);
            ScreenRecorder2ImportDialog dialog = createDialog(viewModel);
            bool inserted = dialog.ShowCenteredDialog(ProgramState.MainForm.Handle) == true;
            // Cancelling gives null here; unlike Ask, any leave decision recorded in the view
            // model is not used.
            return inserted ? viewModel.ToChoice() : null;
        }

        public void ShowSavedToMediaLibrary()
        {
            ScreenRecorder2ImportMessages.ShowSavedToMediaLibrary();
        }

        public Task ShowNotAddedAsync(string videoPath, bool videoExists)
        {
            return ScreenRecorder2ImportMessages.ShowNotAddedAsync(videoPath, videoExists);
        }
    }
}
