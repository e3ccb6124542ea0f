/*
 * Runs the screen-recordings tab of the insert-slide dialog in one of two modes. When a
 * ScreenRecorder is supplied the tab is in insert mode and offers the freshly captured recording;
 * otherwise it previews the current story's recordings. Pressing Insert builds an import context,
 * starts an asynchronous slide build through ScreenRecordingAsyncHelper, and the completion
 * callback commits or aborts that context and then closes the dialog. When the dialog closes in
 * insert mode, the user is asked whether to keep the recording; answering yes starts an
 * asynchronous save and keeps the dialog open until that save completes.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Zaldaren.Capture.Recording;
using Zaldaren.Enums;
using static Zaldaren.Instances;
using ElbeLia.Capture.Import;
using ElbeLia.Capture.Interfaces;
using ElbeLia.Capture.Recording;
using ElbeLia.Forms.InsertSlide.TabDialog.Tabs.ButtonSets;
using ElbeLia.Forms.InsertSlide.TabDialog.Tabs.Panels.ScreenRecording;
using ElbeLia.Properties;
using Zaldaren.Windows.Forms;
using CaptureCommand = Zaldaren.Design.Commands.Command;
using Workspace = Zaldaren.Design.Workspace;
using Zaldaren.Threading;

namespace ElbeLia.Forms.InsertSlide.TabDialog.Tabs
{
    // The insert-slide dialog's own Resources (its images) would hide the program's strings.
    using Resources = ElbeLia.Properties.Resources;

    internal sealed class ScreenRecordingsTab : InsertSlideTab
    {
        #region Instance

        /// <summary>
        /// Wires UI events and the importer before anything else; without a recorder the tab stays
        /// in preview mode.
        /// </summary>
        public ScreenRecordingsTab()
            : base(new ScreenRecordingMainPanel(), new InsertButtons(), null, Resources.ScreenRecordingsTab, Zaldaren.InProductContentId.ScreenRecording)
        {
            AttachUIEvents();
            ConfigureImporter();

            Buttons.ShowHelpLink = true;
            Buttons.HelpLinkText = Resources.LearnMoreAboutViewTryAndTestModes;
        }

        /// <summary>
        /// Supplying a recorder is what switches the tab into insert mode, because IsInsertMode
        /// only tests that ScreenRecorder is set.
        /// </summary>
        public ScreenRecordingsTab(ScreenRecorder screenRecorder)
            : this()
        {
            ScreenRecorder = screenRecorder;
            UI.RecordingName = screenRecorder.DefaultRecordingName;
        }

        #endregion Instance

        #region Importing

        private void ConfigureImporter()
        {
            // Progress events from the helper update this tab's own panel; they are not detached
            // in Dispose.
            importer = new ScreenRecordingAsyncHelper();
            importer.ProgressChanged += importer_ProgressChanged;
            importer.ProgressStatusTextChanged += importer_ProgressStatusTextChanged;
        }

        private ScreenRecorder ScreenRecorder { get; set; }

        public InsertSlidesTabDialog Dialog => (UI.FindForm() as InsertSlidesTabDialog)!;

        private bool IsInsertMode => ScreenRecorder != null;

        private void ShowPreviewMode(IRecordings recordings, IRecordingEditor recordingEditor)
        {
            // An empty recording list shows the info panel and leaves the buttons hidden instead
            // of showing an empty preview.
            if (recordings.Count == 0)
            {
                ShowInfoPanel();
                return;
            }

            UI.ShowPreviewMode(recordings, recordingEditor);
            Buttons.Show();
        }

        private void ShowInsertMode(ScreenRecorder screenRecorder, IRecordingEditor recordingEditor)
        {
            ScreenRecorder = screenRecorder;

            UI.ShowInsertMode(screenRecorder.Filename!, recordingEditor);
            Buttons.Show();
        }

        /// <summary>
        /// Hiding the buttons stops a second insert or save from being started while one is already
        /// running.
        /// </summary>
        private void ShowProgress(bool reset = false)
        {
            if (reset)
            {
                UI.UpdateProgress(0);
            }
            UI.ShowProgress();

            Buttons.Hide();
            Dialog.SetCancelButtonText(Resources.Cancel);
        }

        public void ShowInfoPanel()
        {
            UI.ShowInfoPanel();

            Buttons.Hide();
        }

        #endregion Importing

        #region Event Handlers

        private void importer_ProgressStatusTextChanged(object sender, StatusMessageEventArgs args)
        {
            UI.SetStatusMessage(args.StatusMessage);
        }

        private void importer_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            UI.UpdateProgress(e.ProgressPercentage);
            // A non-empty string in UserState replaces the status text, so one progress event can
            // update both the bar and the message.
            if (!string.IsNullOrEmpty(e.UserState as string))
            {
                UI.SetStatusMessage((string)e.UserState);
            }
        }

        #endregion Event Handlers

        #region Instance

        public new ScreenRecordingMainPanel UI => (ScreenRecordingMainPanel)base.UI;

        public new InsertButtons Buttons => (InsertButtons)base.Buttons;

        private void AttachUIEvents()
        {
            Buttons.InsertClicked += Buttons_InsertClicked;
            UI.SelectedRecordingChanged += UI_SelectedRecordingChanged;
            UI.StartRecording += UI_StartRecording;
            UI.DeleteRecordingClicked += UI_DeleteRecordingClicked;
        }

        private void DetachUIEvents()
        {
            Buttons.InsertClicked -= Buttons_InsertClicked;
            UI.SelectedRecordingChanged -= UI_SelectedRecordingChanged;
            UI.StartRecording -= UI_StartRecording;
            UI.DeleteRecordingClicked -= UI_DeleteRecordingClicked;
        }

        private void UI_DeleteRecordingClicked(object sender, EventArgs e)
        {
            DeleteRecording();
        }

        private void Buttons_DeleteClicked(object sender, EventArgs e)
        {
            DeleteRecording();
        }

        /// <summary>
        /// A recording that the project still uses cannot be deleted. Otherwise it is removed from
        /// the project and the list before it is disposed, and an emptied list falls back to the
        /// info panel.
        /// </summary>
        private void DeleteRecording()
        {
            IRecording recording = UI.Recording;
            if (recording != null)
            {
                if (recording.UsedByProject)
                {
                    MessageBoxEx.ShowInformation(Resources.RecordingInUseCantDelete);
                    return;
                }

                if (PromptToDeleteRecording())
                {
                    StoryFile.CurrentProject.Recordings.Remove(recording);
                    UI.UpdateRecordingsList(recording);

                    recording.Dispose();

                    if (UI.ItemCount == 0)
                    {
                        ShowInfoPanel();
                    }
                }
            }
        }

        /// <summary>
        /// When confirmation is turned off this returns true without asking. Ticking "don't ask
        /// again" turns confirmation off even if the user answers No, and the default button is No.
        /// </summary>
        private static bool PromptToDeleteRecording()
        {
            if (Workspace.ConfirmRecordingDelete)
            {
                bool dontAskAgain = false;
                var result = MessageBoxEx.Show(Resources.ConfirmRecordingDelete, Resources.DeleteRecordingDailogTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2, ref dontAskAgain, Zaldaren.Resources.Properties.Resources.DontAskAgain);
                Workspace.ConfirmRecordingDelete = !dontAskAgain;
                return result == DialogResult.Yes;
            }
            return true;
        }

        private void Buttons_InsertClicked(object sender, EventArgs e)
        {
            CreateSlides();
        }

        private void UI_SelectedRecordingChanged(object sender, EventArgs e)
        {
            if (UI.ItemCount == 0)
            {
                ShowInfoPanel();
                return;
            }

            UpdateButtonVisibility();
        }

        private void UI_StartRecording(object sender, EventArgs e)
        {
            // Closes the dialog with Cancel before the StartRecording command runs, so a new
            // capture does not begin while the dialog is still open.
            Dialog.Finish(DialogResult.Cancel, false, null, null);
            CaptureCommand.GetCommand("StartRecording").Execute();
        }

        /// <summary>
        /// A null context does nothing, and a context already marked Cancel returns before Begin,
        /// so Abort or Commit is only needed once Begin has been called.
        /// </summary>
        private void CreateSlides()
        {
            RecordingImportContext context = CreateContext();
            if (context != null)
            {
                if (context.Cancel)
                {
                    return;
                }

                context.Begin();

                ShowProgress(true);

                importer.CreateSlidesAsync(GetImportCommand(context.RecordingMode), context, CreateSlidesComplete);
            }
        }

        /// <summary>
        /// Each recording mode maps to the name of the command the importer runs, for example Try
        /// to CreateTrySlides; an unlisted mode throws instead of running an unknown command.
        /// </summary>
        private static string GetImportCommand(RecordingMode recordingMode)
        {
            switch (recordingMode)
            {
                case RecordingMode.View:
                    return "CreateViewSlides";

                case RecordingMode.Try:
                    return "CreateTrySlides";

                case RecordingMode.Test:
                    return "CreateTestSlides";

                case RecordingMode.Video:
                    return "CreateVideoSlide";

                default:
                    throw new ArgumentOutOfRangeException(nameof(recordingMode));
            }
        }

        private void CreateSlidesComplete(AsyncCompleteContext completeContext)
        {
            var context = (RecordingImportContext)completeContext.ImportContext;
            // The import is treated as cancelled if either the async run was cancelled or the
            // context flagged Cancel, and that single flag decides Abort versus Commit, the
            // analytics data and the dialog result.
            bool cancel = completeContext.Cancelled || context.Cancel;
            DialogResult result = cancel ? DialogResult.Cancel : DialogResult.OK;

            if (cancel)
            {
                context.Abort();
            }
            else
            {
                context.Commit();
            }

            Analytics.Track("screen-recording-inserted", context.CreateScreenRecordAnalyticsProperties(cancel));
            // Clearing this flag means a later OnClosing does not ask again to save the recording.
            savePromptRequired = false;
            Dialog.Finish(result, context.IsNewStory, null, context.Scene);
        }

        /// <summary>
        /// Returns true when the dialog may close: either there is no recorder or the user declined
        /// to save. After a Yes the save runs asynchronously and false keeps the dialog open until
        /// CreateRecordingContextComplete finishes it.
        /// </summary>
        private bool SaveRecording()
        {
            if (ScreenRecorder != null)
            {
                if (MessageBoxEx.Show(Dialog, Resources.SaveRecordingConfirm, Resources.SaveRecordingDialogTitle, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    RecordingImportContext importerContext = RecordingImportContext.CreateContextToSaveToProject(ScreenRecorder, UI.RecordingName);
                    ShowProgress(true);
                    importer.CreateRecordingContextAsync(importerContext, CreateRecordingContextComplete);
                    return false;
                }
            }
            return true;
        }

        private void CreateRecordingContextComplete(AsyncCompleteContext completeContext)
        {
            IRecordingImportContext context = completeContext.ImportContext;

            bool cancel = completeContext.Cancelled || context.Cancel;
            DialogResult result = cancel ? DialogResult.Cancel : DialogResult.OK;

            if (cancel)
            {
                context.Abort();
            }
            else
            {
                context.Commit();
            }

            savePromptRequired = false;
            Dialog.Finish(result, context.IsNewStory, null, context.Scene);
        }

        /// <summary>
        /// In preview mode the selected recording is assumed to be set; the Insert button is only
        /// visible when UI.Recording is non-null, per UpdateButtonVisibility.
        /// </summary>
        private RecordingImportContext CreateContext()
        {
            if (ScreenRecorder != null)
            {
                return UI.CreateImportContext(ScreenRecorder);
            }

            return UI.CreateImportContext(UI.Recording!);
        }

        #endregion Instance

        #region View

        /// <summary>
        /// A running import is cancelled and closing is refused; its completion callback then
        /// finishes the dialog. Otherwise closing is allowed unless a save prompt is still pending
        /// in insert mode, where SaveRecording decides.
        /// </summary>
        public override bool OnClosing()
        {
            CancelClicked();

            if (importer.Busy)
            {
                importer.Cancel();
                return false;
            }

            return !savePromptRequired || !IsInsertMode || SaveRecording();
        }

        bool firstActivation = true;

        public override void Activating()
        {
            base.Activating();

            // The mode is chosen only on the first activation, so switching back to this tab keeps
            // the list and selection, while button visibility is refreshed on every activation.
            if (firstActivation)
            {
                firstActivation = false;

                if (IsInsertMode)
                {
                    var editor = new RecordingEditor();
                    try
                    {
                        ShowInsertMode(ScreenRecorder, editor);
                    }
                    finally
                    {
                        editor = null;
                    }
                }
                else if (ProgramState.Story != null)
                {
                    ShowPreviewMode(ProgramState.Story.Recordings, ProgramState.Story.RecordingEditor);
                }
            }

            UpdateButtonVisibility();
        }

        public override void Activated()
        {
            base.Activated();
            FocusSelectedSlidePicker();
        }

        private void UpdateButtonVisibility()
        {
            // Insert mode always has a recording to insert, so its buttons stay visible; preview
            // mode shows them only while a recording is selected.
            if (IsInsertMode)
            {
                Buttons.Visible = true;
            }
            else
            {
                Buttons.Visible = UI.Recording != null;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // UI events are detached before the base disposes the controls they belong to.
            DetachUIEvents();
            base.Dispose(disposing);
        }

        #endregion View

        /// <summary>
        /// Starts true so that closing in insert mode prompts to save until an import or save
        /// completes.
        /// </summary>
        private bool savePromptRequired = true;
        private ScreenRecordingAsyncHelper importer;
    }
}
