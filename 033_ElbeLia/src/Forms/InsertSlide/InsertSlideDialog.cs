/*
 * Opens the modal insert-slide tab dialog in several setups and turns its result into follow-up
 * work. The setups are the template and import tabs, a draw-from-bank tab, a screen-recordings
 * tab, or a single tab preloaded with a chosen file. Each entry point disables the main form's
 * minimize box, builds an InsertSlideDialog holding the tabs, wraps it in an InsertSlidesTabDialog
 * and shows it owned by the current main form. A finally block restores the minimize box. After
 * the dialog closes, most paths invoke any AfterCloseAction it recorded with its stored arguments.
 * The recording and import paths then collect the created slides, dispatch caption and alt-text
 * messages for their assets, and tell the current project whether a new story or additional slides
 * arrived.
 */
using static Zaldaren.Licensing.Instances;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.ApplicationDispatcher;
using Zaldaren.Capture.Recording;
using Zaldaren.Design;
using Zaldaren.Resources;
using ElbeLia.Capture.Interfaces;
using ElbeLia.Forms.InsertSlide.TabDialog;
using ElbeLia.Forms.InsertSlide.TabDialog.Tabs;
using ElbeLia.Forms.InsertSlide.TabDialog.Tabs.Panels.Import;
using Zaldaren.ThreeSixty.Design;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;
using ElbeLia.Properties;
using ElbeLia.Shapes;
using ElbeLia.Slides;
using Zaldaren;

namespace ElbeLia.Forms.InsertSlide
{
    /// <summary>
    /// Serves only as the tab container handed to InsertSlidesTabDialog: it owns the tab
    /// collection, always reports it can close, saves no state and holds nothing to dispose.
    /// </summary>
    public sealed class InsertSlideDialog : DisposableBase, IInsertSlideTabs
    {
        /// <summary>
        /// Shows the templates and import tabs, opening on the named tab or, when none is given, on
        /// the tab remembered in the workspace. Returns the dialog's SlideCreateInfo without
        /// checking whether OK was pressed.
        /// </summary>
        public static SlideCreateInfo ShowInsertSlideDialog(string selectedTabName = null)
        {
            try
            {
                // Disabled for as long as the dialog exists; the finally block turns it back on
                // even if building or showing the dialog throws.
                ProgramState.MainForm.MinimizeBox = false;

                InsertSlideDialog insertSlideDialog = new InsertSlideDialog();
                insertSlideDialog.Tabs.Add(new TemplatesTab());
                insertSlideDialog.Tabs.Add(new ImportTab(isPowerPointImport: false));

                if (string.IsNullOrEmpty(selectedTabName))
                {
                    selectedTabName = Workspace.InsertSlideDefaultTab;
                }
                //get selectedtab from name
                var selectedTab = (IInsertSlideTab)(insertSlideDialog.Tabs.FindByName(selectedTabName) ?? insertSlideDialog.Tabs[1]); //Use import tab as fallback
                using (InsertSlidesTabDialog insertSlidesTabDialog = new InsertSlidesTabDialog(insertSlideDialog, selectedTab))
                {
                    var result = ShowDialog(insertSlidesTabDialog);
                    // Runs only after ShowDialog has returned, so any work a tab queued happens
                    // once the modal dialog is closed and before the tab dialog is disposed.
                    if (insertSlidesTabDialog.AfterCloseAction != null)
                    {
                        insertSlidesTabDialog.AfterCloseAction.DynamicInvoke(insertSlidesTabDialog.AfterCloseArgs);
                    }
                    // The selected tab's text is stored so the next call without a tab name
                    // reopens on the same tab.
                    if (insertSlidesTabDialog.SelectedTab != null)
                    {
                        //save 
                        Workspace.InsertSlideDefaultTab = insertSlidesTabDialog.SelectedTab.Text;
                    }
                    return insertSlidesTabDialog.SlideCreateInfo;
                }
            }
            finally
            {
                ProgramState.MainForm.MinimizeBox = true;
            }
        }

        /// <summary>
        /// Shows a dialog with the single draw-from-bank tab under the DrawFromBank title.
        /// </summary>
        public static SlideCreateInfo ShowDrawFromBankDialog()
        {
            try
            {
                ProgramState.MainForm.MinimizeBox = false;

                InsertSlideDialog insertSlideDialog = new InsertSlideDialog();

                var selectedTab = new DrawFromBankTab();
                insertSlideDialog.Tabs.Add(selectedTab);


                using (InsertSlidesTabDialog insertSlidesTabDialog = new InsertSlidesTabDialog(insertSlideDialog, selectedTab))
                {
                    insertSlidesTabDialog.Text = Properties.Resources.DrawFromBank;
                    var result = ShowDialog(insertSlidesTabDialog);
                    if (insertSlidesTabDialog.AfterCloseAction != null)
                    {
                        insertSlidesTabDialog.AfterCloseAction.DynamicInvoke(insertSlidesTabDialog.AfterCloseArgs);
                    }

                    //save 
                    if (insertSlidesTabDialog.SelectedTab != null && !(insertSlidesTabDialog.SelectedTab.InsertSlideTab is DrawFromBankTab))
                    {
                        Workspace.InsertSlideDefaultTab = insertSlidesTabDialog.SelectedTab.Text;
                    }

                    return insertSlidesTabDialog.SlideCreateInfo;
                }
            }
            finally
            {
                ProgramState.MainForm.MinimizeBox = true;
            }
        }

        /// <summary>
        /// Sets the story's selected recording (skipped when no story is open), then shows the
        /// recordings tab. The dialog result is ignored and nothing runs after the close.
        /// </summary>
        public static void InsertRecording(IRecording recording)
        {
            try
            {
                ProgramState.MainForm.MinimizeBox = false;
                InsertSlideDialog insertSlideDialog = new InsertSlideDialog();

                // Switch to the recordings tab and select the recording.
                Story story = ProgramState.Story;
                if (story != null)
                {
                    story.Recordings.SelectedRecording = recording;
                }

                var recordingsTab = new ScreenRecordingsTab();
                insertSlideDialog.Tabs.Add(recordingsTab);

                using (InsertSlidesTabDialog insertSlidesTabDialog = new InsertSlidesTabDialog(insertSlideDialog, recordingsTab))
                {
                    ShowDialog(insertSlidesTabDialog);
                }
            }
            finally
            {
                ProgramState.MainForm.MinimizeBox = true;
            }
        }

        /// <summary>
        /// Shows the recordings tab bound to the given recorder, with Insert as the Enter-key
        /// button. On OK it gathers the created slides and offers their audio and video assets for
        /// captioning. It then sends a project event that depends on whether a new story was
        /// created.
        /// </summary>
        public static void InsertNewRecording(ScreenRecorder screenRecorder)
        {
            bool createdNewStory;
            List<ISlide> createdSlides = new List<ISlide>();
            try
            {
                ProgramState.MainForm.MinimizeBox = false;
                InsertSlideDialog insertSlideDialog = new InsertSlideDialog();

                var recordingsTab = new ScreenRecordingsTab(screenRecorder);
                insertSlideDialog.Tabs.Add(recordingsTab);

                using (InsertSlidesTabDialog insertSlidesTabDialog = new InsertSlidesTabDialog(insertSlideDialog, recordingsTab))
                {
                    insertSlidesTabDialog.AcceptButton = recordingsTab.Buttons.InsertButton;
                    var result = ShowDialog(insertSlidesTabDialog);
                    // The && short-circuits, so SlideCreateInfo is read only when the result is
                    // OK.
                    createdNewStory = result == DialogResult.OK && insertSlidesTabDialog.SlideCreateInfo.IsNewStory;
                    if (result == DialogResult.OK)
                    {
                        createdSlides = GatherSlides(insertSlidesTabDialog);
                    }
                }
            }
            finally
            {
                ProgramState.MainForm.MinimizeBox = true;
            }

            // Runs after the dialog is disposed; on cancel createdSlides is still the empty list,
            // so no caption message is sent.
            AutoCaptionSlides(createdSlides);

            // A new story gets the ready-for-interaction dispatch. Otherwise the project is told
            // that additional slides were imported, and this also happens when the dialog was
            // cancelled.
            if (createdNewStory)
            {
                ProjectFile.Current?.Project?.DispatchReadyForInteraction(isNewStory: false).Forget();
            }
            else
            {
                ProjectFile.Current?.Project?.DispatchImportedAdditionalSlides();
            }
        }


        /// <summary>
        /// Shared by the file-based import entry points: shows one ImportTab already loaded with
        /// filename. currentShape is passed through to the tab for the Engage replace path.
        /// </summary>
        private static void Import(string filename, ImportFileType importFileType, IEngageWebObjectShape currentShape = null)
        {
            bool createdNewStory;

            List<ISlide> createdSlides = new List<ISlide>();
            bool shouldGenerate = false;

            try
            {
                ProgramState.MainForm.MinimizeBox = false;
                InsertSlideDialog insertSlideDialog = new InsertSlideDialog();
                // The first argument is true only for PowerPoint imports.
                ImportTab importTab = new ImportTab(importFileType == ImportFileType.PowerPoint, currentShape);
                insertSlideDialog.Tabs.Add(importTab);

                // A failed licence check returns before any dialog is shown; the finally block
                // still restores the minimize box, and none of the dispatches after it run.
                if (!Licensor.Validate(ProgramState.MainForm, ProgramState.MainForm.Licensee))
                {
                    return;
                }

                using (InsertSlidesTabDialog insertSlidesTabDialog = new InsertSlidesTabDialog(insertSlideDialog, importTab))
                {
                    importTab.CancelAction = ImportCancelAction.Close;
                    importTab.ShowSlideSelectionUI(filename, importFileType);

                    //Disable scene drop down for PPTs but enable for engage as they are disabled when we open the project
                    importTab.ImportButtons.Scenes.Enabled = importFileType == ImportFileType.Engage;

                    var result = ShowDialog(insertSlidesTabDialog);
                    if (insertSlidesTabDialog.AfterCloseAction != null)
                    {
                        insertSlidesTabDialog.AfterCloseAction.DynamicInvoke(insertSlidesTabDialog.AfterCloseArgs);
                    }
                    if (result == DialogResult.OK)
                    {
                        createdSlides = GatherSlides(insertSlidesTabDialog);
                        // Whether captions are generated comes from the import panel's option
                        // here, whereas InsertNewRecording uses the default of true.
                        shouldGenerate = importTab.ImportMainPanel.ShouldAutoGenerateCaptions;
                    }
                    // Read only on OK thanks to short-circuiting; a cancelled import therefore
                    // falls to the additional-slides dispatch below.
                    createdNewStory = result == DialogResult.OK && insertSlidesTabDialog.SlideCreateInfo.IsNewStory;
                }
            }
            finally
            {
                ProgramState.MainForm.MinimizeBox = true;
            }

            AutoCaptionSlides(createdSlides, shouldGenerate);
            DispatchAiAltTextSuggestions(createdSlides, importFileType);

            if (createdNewStory)
            {
                ProjectFile.Current?.Project?.DispatchReadyForInteraction(isNewStory: false).Forget();
            }
            else
            {
                ProjectFile.Current?.Project?.DispatchImportedAdditionalSlides();
            }
        }


        /// <summary>
        /// When the dialog created a scene, all of that scene's slides are returned as a new list.
        /// Otherwise the dialog's CreatedSlides list is returned as is; it may be null, which both
        /// callers of the result check.
        /// </summary>
        private static List<ISlide> GatherSlides(InsertSlidesTabDialog form)
        {
            if (form.SlideCreateInfo.CreatedScene is null)
            {
                return form.SlideCreateInfo.CreatedSlides;
            }

            return form.SlideCreateInfo.CreatedScene.Slides.ToList();
        }

        /// <summary>
        /// Collects the distinct non-null assets of all shapes on the slides that are audio or
        /// non-alternate-format video, and dispatches one NewCaptionableAssetsImported message for
        /// them. Example: two slides sharing one audio asset and also holding an image yield a
        /// one-element array, since Distinct runs before the type filter.
        /// </summary>
        private static void AutoCaptionSlides(List<ISlide> slides, bool shouldGenerate = true, bool skipPrompt = true)
        {
            // Bail early if the user doesn't want to auto-caption imported assets
            if (!shouldGenerate || slides is null)
            {
                return;
            }
            var assetsToCaption = slides.SelectMany(slide => slide.Shapes)
                                        .Select(shape => shape.Asset)
                                        .Distinct()
                                        .Where(asset => asset is not null && (AssetTypeCalculator.IsAudio(asset.AssetType) || IsNonAlternateFormatVideoAsset(asset)))
                                        .Cast<IMediaAsset>()
                                        .ToArray();

            if (assetsToCaption.Any())
            {
                Messages.Dispatch(new AssetMessages.NewCaptionableAssetsImported(assetsToCaption, skipPrompt));
            }
        }

        /// <summary>
        /// Unlike captioning, this keeps every distinct non-null asset of any type and tolerates
        /// null shapes through shape?.Asset. Storyline imports and empty results send nothing.
        /// </summary>
        private static void DispatchAiAltTextSuggestions(List<ISlide> slides, ImportFileType importFileType)
        {
            if (slides is null || importFileType == ImportFileType.Storyline)
            {
                return;
            }

            var assetsRequiringAltText = slides.SelectMany(slide => slide.Shapes)
                .Select(shape => shape?.Asset)
                .Where(asset => asset is not null)
                .Distinct()
                .ToList();

            if (assetsRequiringAltText.Count == 0)
            {
                return;
            }

            Messages.Dispatch(new AssetMessages.AssetsRequiringAltTextAdded(assetsRequiringAltText, source: nameof(InsertSlideDialog)));
        }

        /// <summary>
        /// Every dialog here is shown modally, owned by the current main form.
        /// </summary>
        private static DialogResult ShowDialog(InsertSlidesTabDialog form)
        {
            return form.ShowDialog(Zaldaren.Windows.Forms.Forms.MainFormBase.Current);
        }

        /// <summary>
        /// Each browse-then-import wrapper calls Import only when a non-empty path comes back, so
        /// cancelling the file browser does nothing.
        /// </summary>
        public static void ImportPowerPointPresentation()
        {
            string wizardFileName = ImportTab.BrowseForPowerPointProject();
            if (!string.IsNullOrEmpty(wizardFileName))
            {
                InsertSlideDialog.Import(wizardFileName, ImportFileType.PowerPoint);
            }
        }

        public static void ImportQuestionsFromFile()
        {
            string wizardFileName = ImportTab.BrowseForQuestionFile();
            if (!string.IsNullOrEmpty(wizardFileName))
            {
                InsertSlideDialog.Import(wizardFileName, ImportFileType.QuestionsFromFile);
            }
        }

        public static void ImportQuizmakerProject()
        {
            string wizardFileName = ImportTab.BrowseForQuizmakerProject();
            if (!string.IsNullOrEmpty(wizardFileName))
            {
                InsertSlideDialog.Import(wizardFileName, ImportFileType.QuizMaker);
            }
        }

        /// <summary>
        /// Uses the same Engage browse as ImportEngageInteraction, but hands the shape being
        /// replaced to the import tab.
        /// </summary>
        public static void ReplaceEngageInteraction(IEngageWebObjectShape currentShape)
        {
            string wizardFileName = ImportTab.BrowseForEngageProject();
            if (!string.IsNullOrEmpty(wizardFileName))
            {
                InsertSlideDialog.Import(wizardFileName, ImportFileType.Engage, currentShape);
            }
        }

        public static void ImportEngageInteraction()
        {
            string wizardFileName = ImportTab.BrowseForEngageProject();
            if (!string.IsNullOrEmpty(wizardFileName))
            {
                InsertSlideDialog.Import(wizardFileName, ImportFileType.Engage);
            }
        }

        public static void ImportStorylineProject()
        {
            string wizardFileName = ImportTab.BrowseForStorylineProject();
            if (!string.IsNullOrEmpty(wizardFileName))
            {
                InsertSlideDialog.Import(wizardFileName, ImportFileType.Storyline);
            }
        }

        /// <summary>
        /// Shows the templates tab preloaded with the given template file. The result and created
        /// slides are not used, and unlike Import there is no licence check and no captioning.
        /// </summary>
        public static void ImportTemplate(string fileName)
        {
            try
            {
                ProgramState.MainForm.MinimizeBox = false;
                InsertSlideDialog insertSlideDialog = new InsertSlideDialog();
                TemplatesTab templatesTab = new TemplatesTab();
                insertSlideDialog.Tabs.Add(templatesTab);
                using (InsertSlidesTabDialog insertSlidesTabDialog = new InsertSlidesTabDialog(insertSlideDialog, templatesTab))
                {
                    templatesTab.CancelAction = ImportCancelAction.Close;
                    templatesTab.ShowSlideSelectionUI(fileName, ImportFileType.Template);

                    //set the properties that are needed for importing a template
                    templatesTab.ImportButtons.ShowKeepSourceScene = true;
                    // Removes the first scene entry and selects whichever entry moved to index 0.
                    // This needs at least two entries, otherwise the indexing throws.
                    templatesTab.ImportButtons.Scenes.Items.Remove(templatesTab.ImportButtons.Scenes.Items[0]);
                    templatesTab.ImportButtons.Scenes.SelectedIndex = 0;

                    ShowDialog(insertSlidesTabDialog);
                    if (insertSlidesTabDialog.AfterCloseAction != null)
                    {
                        insertSlidesTabDialog.AfterCloseAction.DynamicInvoke(insertSlidesTabDialog.AfterCloseArgs);
                    }
                }
            }
            finally
            {
                ProgramState.MainForm.MinimizeBox = true;
            }
        }

        /// <summary>
        /// True only for movie assets that are IVideoAsset with IsAlternateFormat false; a movie
        /// asset that is not an IVideoAsset is excluded.
        /// </summary>
        private static bool IsNonAlternateFormatVideoAsset(IAsset asset)
        {
            return AssetTypeCalculator.IsMovie(asset.AssetType) && asset is IVideoAsset videoAsset && videoAsset.IsAlternateFormat == false;
        }


        #region ITabs Members

        /// <summary>
        /// Filled by the static entry points before the tab dialog is built; the fallback in
        /// ShowInsertSlideDialog depends on the import tab being at index 1.
        /// </summary>
        private TabCollection tabs = new TabCollection();
        public TabCollection Tabs
        {
            get
            {
                return this.tabs;
            }
        }

        public int ActiveTabIndex { get; set; }

        public bool CanClose
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Nothing to persist here; the static callers save the default tab through Workspace
        /// themselves.
        /// </summary>
        public void SaveState()
        {
            return;
        }

        public System.Drawing.Size DialogSize { get; set; }
        public System.Drawing.Size DialogMinimumSize { get; set; }
        public bool DialogModal { get; set; }

        #endregion

        /// <summary>
        /// The class holds no resources, so both dispose overrides are empty.
        /// </summary>
        protected override void DisposeManagedResources()
        {
        }

        protected override void DisposeUnmanagedResources()
        {
        }
    }
}
