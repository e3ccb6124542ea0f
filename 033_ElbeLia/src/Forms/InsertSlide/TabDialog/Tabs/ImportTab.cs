/*
 * Runs the Import tab of the insert-slide dialog, from choosing a source file to handing the
 * created slides back to the dialog. When the main panel reports a chosen file and import type,
 * ShowSlideSelectionUI runs the matching importer's FetchImportInfo on the task server.
 * FetchImportInfoComplete then shows the slide selector. The Import button calls PerformImport,
 * which builds an ImportContext from the resize and scene settings and runs the importer's Import
 * as a second task. ImportComplete commits or aborts that context and closes the dialog through
 * Dialog.Finish. Both steps share the single importTask field, the lazily filled ImporterMap, and
 * the ImportFileType, Filename and ProjectInfo left by the fetch step, so a fetch must finish
 * before an import can use them. Static Browse methods show the open-file dialogs and remember the
 * chosen folders.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Design;
using Zaldaren.Enums;
using ElbeLia.Forms.InsertSlide.TabDialog.Tabs.ButtonSets;
using ElbeLia.Forms.InsertSlide.TabDialog.Tabs.Panels;
using ElbeLia.Forms.InsertSlide.TabDialog.Tabs.Panels.Common;
using ElbeLia.Forms.InsertSlide.TabDialog.Tabs.Panels.Import;
using ElbeLia.Import.Common;
using ElbeLia.Import.Engage;
using ElbeLia.Import.PowerPoint;
using ElbeLia.Import.PowerPoint.Studio;
using ElbeLia.Import.QuestionFile;
using ElbeLia.Import.Quizmaker;
using ElbeLia.Import.StoryLine;
using ElbeLia.Properties;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;
using ElbeLia.Slides;
using Zaldaren.Threading;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.VisualStyles;
using Zaldaren.Configuration;
using Zaldaren;

namespace ElbeLia.Forms.InsertSlide.TabDialog.Tabs
{
    using Resources = ElbeLia.Properties.Resources;

    /// <summary>
    /// Tab page that pairs an ImportMainPanel with an ImportButtons set and moves the user through
    /// type selection, slide selection, progress and completion views.
    /// </summary>
    internal class ImportTab : InsertSlideTab
    {
        /// <summary>
        /// When set, the tab is replacing this shape: the slide-select view shows Replace instead
        /// of Import, scene settings are forced to the current scene, and the shape is passed to
        /// the importer in ImportArgs.
        /// </summary>
        private readonly IEngageWebObjectShape currentShape;

        /// <summary>
        /// Initializes a new instance of the ImportTab class.
        /// </summary>
        public ImportTab(bool isPowerPointImport, IEngageWebObjectShape currentShape = null)
            : this(new ImportMainPanel(isPowerPointImport), new ImportButtons(Resources.ImportButtonsContentName), null, Resources.TabNameImport)
        {
            // The chained protected constructor has already attached the UI events, so
            // currentShape is assigned only after those handlers are wired.
            this.currentShape = currentShape;
            // Gives the panel a back-reference to this tab.
            ImportMainPanel.ImportTab = this;
        }

        /// <summary>
        /// ProviderMap
        /// </summary>
        protected Dictionary<ImportFileType, ImportContent> ImporterMap = new Dictionary<ImportFileType, ImportContent>();

        /// <summary>
        /// Initializes a new instance of the ImportTab class.
        /// </summary>
        protected ImportTab(UserControl control, ButtonSetBase buttons, Image icon, string name)
            : base(control, buttons, icon, name, null)
        {
            // Because this virtual call runs inside the constructor, an override runs before the
            // body of any derived constructor, and the control and buttons passed in must already
            // expose the events it hooks.
            AttachUIEvents();
        }

        /// <summary>
        /// ContentName
        /// </summary>
        public virtual string ContentName
        {
            // Default content name, which derived tabs can override.
            get { return Resources.ContentNamePresentation; }
        }

        /// <summary>
        /// ImportMainPanel
        /// </summary>
        public ImportMainPanel ImportMainPanel
        {
            get
            {
                // The 'as' cast yields null when the hosted control is not an ImportMainPanel,
                // which is why many members check it for null.
                return this.UI as ImportMainPanel;
            }
        }

        public ImportButtons ImportButtons
        {
            get
            {
                // Null when the button set is not an ImportButtons.
                return Buttons as ImportButtons;
            }
        }

        public override InProductContentId? InProductContentId
        {
            get
            {
                // Reading Importer goes through SelectImporter, so asking for the content id can
                // create and register an importer for the current ImportFileType as a side effect.
                var importer = Importer;

                if (importer?.Provider != null)
                    return importer.Provider.InProductContentId;

                // Falls back to the base id when no importer or provider is available for the
                // current type.
                return base.InProductContentId;
            }
        }

        /// <summary>
        /// Each entry gives one crop rectangle in CropRectangles, in list order.
        /// </summary>
        private readonly List<IResizeCalculator> resizeCalculators = new List<IResizeCalculator>();

        /// <summary>
        /// DisposeProjectInfo
        /// </summary>
        protected virtual bool DisposeProjectInfo
        {
            // When true, fetched project info is disposed on a failed fetch and on Dispose. A
            // derived tab can return false to keep that info alive elsewhere.
            get { return true; }
        }

        /// <summary>
        /// Importer
        /// </summary>
        protected ImportContent Importer
        {
            get
            {
                // Resolved on every read from the current ImportFileType, creating the importer on
                // first use.
                return SelectImporter(ImportFileType);
            }
        }

        /// <summary>
        /// DisposeProviderMap
        /// </summary>
        protected virtual void DisposeProviderMap()
        {
            // The template content is kept across dialog openings by TemplatesTab, so it is not
            // disposed here.
            foreach (var pair in ImporterMap)
            {
                // Every entry is unsubscribed from ProcessContinuationError, including the ones
                // that are not disposed here.
                pair.Value.ContinuationError -= ProcessContinuationError;
                // The Storyline and PowerPoint contents are skipped in this loop because they are
                // disposed once each through their own fields below.
                if (pair.Key != ImportFileType.Template && pair.Value != importStory && pair.Value != importPowerPoint)
                    pair.Value.Dispose();
            }

            // Disposing and clearing the field means a later call does not dispose the same
            // Storyline content again.
            if (importStory != null)
            {
                importStory.Dispose();
                importStory = null;
            }

            // The same applies to the PowerPoint content.
            if (importPowerPoint != null)
            {
                importPowerPoint.Dispose();
                importPowerPoint = null;
            }
        }

        /// <summary>
        /// ProcessContinuationError
        /// </summary>
        protected void ProcessContinuationError(object sender, ImportContentContinuationCancelEventArgs args)
        {
            // Handles an importer asking whether to continue after an error: the user sees a
            // warning with Retry, plus Continue when args.AllowContinue is set.
            var description = args.ErrorDescription;
            FailureResponse response = ShowErrorsSynchronous(description, MessageBoxIcon.Warning, true, args.AllowContinue);
            // The import is cancelled by default. Only Retry clears the flag, so Continue and
            // Cancelled both leave Cancel true.
            args.Cancel = true;
            if (response == FailureResponse.Retry)
                args.Cancel = false;

            // Unless the user cancelled, the progress view is restored. Invoke runs ShowProgress
            // on the thread that owns the panel. For example, Continue gives Cancel = true with
            // progress shown again, and Retry gives Cancel = false with progress shown.
            if (response != FailureResponse.Cancelled && ImportMainPanel != null)
                ImportMainPanel.Invoke(new ShowProgressHandler(ShowProgress));
        }

        /// <summary>
        /// AttachUIEvents
        /// </summary>
        protected virtual void AttachUIEvents()
        {
            // These subscriptions must match DetachUIEvents one for one, or handlers would outlive
            // the tab after Dispose.
            ImportMainPanel.ImportTypeSelected += ImportMainPanel_ImportTypeSelected;
            ImportMainPanel.SelectionChanged += ImportMainPanel_SelectionChanged;
            ImportMainPanel.ViewChanged += ImportMainPanel_ViewChanged;
            ImportButtons.Scenes.SelectedIndexChanged += Scenes_SelectedIndexChanged;
            ImportButtons.ImportButton.Click += ImportButton_Click;
        }

        /// <summary>
        /// DetachUIEvents
        /// </summary>
        protected virtual void DetachUIEvents()
        {
            // Mirrors AttachUIEvents and is called first in Dispose.
            ImportMainPanel.ImportTypeSelected -= ImportMainPanel_ImportTypeSelected;
            ImportMainPanel.SelectionChanged -= ImportMainPanel_SelectionChanged;
            ImportMainPanel.ViewChanged -= ImportMainPanel_ViewChanged;
            ImportButtons.Scenes.SelectedIndexChanged -= Scenes_SelectedIndexChanged;
            ImportButtons.ImportButton.Click -= ImportButton_Click;
        }

        private void ImportMainPanel_SelectionChanged(object sender, EventArgs e)
        {
            // The Import button is enabled only while at least one item is selected in the panel.
            ImportButtons.ImportEnabled = ImportMainPanel.HasSelectedItems;
        }

        private void ImportMainPanel_ImportTypeSelected(object sender, ImportTypeSelectedEventArgs args)
        {
            // The panel reports the chosen file and type, and this starts fetching its slide
            // information.
            ShowSlideSelectionUI(args.FilePath, args.ImportType, args.UserData);
        }

        /// <summary>
        /// SelectImporter
        /// </summary>
        public virtual ImportContent SelectImporter(ImportFileType importFileType)
        {
            // Creates the importer on first request for this type, then looks it up.
            UpdateProviderMap(importFileType);

            if (ImporterMap.ContainsKey(importFileType))
                return ImporterMap[importFileType];
            // Null for any type that is neither already in the map nor handled by
            // UpdateProviderMap's switch.
            return null;
        }

        /// <summary>
        /// UpdateProviderMap
        /// </summary>
        protected virtual void UpdateProviderMap(ImportFileType importFileType)
        {
            // Each type is created at most once. Later calls reuse the same ImportContent until
            // DisposeProviderMap runs.
            if (!ImporterMap.ContainsKey(importFileType))
            {
                switch (importFileType)
                {
                    case ImportFileType.Storyline:
                        // Kept in importStory as well as in the map, so DisposeProviderMap can
                        // dispose it separately.
                        importStory = new ImportContent(ImportFileType.Storyline, new ImportStory(true, false));
                        ImporterMap.Add(ImportFileType.Storyline, importStory);
                        // Every importer created here reports continuation errors to
                        // ProcessContinuationError, which DisposeProviderMap later unsubscribes.
                        importStory.ContinuationError += ProcessContinuationError;
                        break;
                    case ImportFileType.PowerPoint:
                        // Kept in importPowerPoint for the same reason as importStory.
                        importPowerPoint = new ImportContent(ImportFileType.PowerPoint, new ElbeLia.Import.PowerPoint.PowerPointImporter());
                        ImporterMap.Add(ImportFileType.PowerPoint, importPowerPoint);
                        importPowerPoint.ContinuationError += ProcessContinuationError;
                        break;
                    case ImportFileType.QuizMaker:
                        var providerQuizmaker = new ImportContent(ImportFileType.QuizMaker, new QuizmakerImporter());
                        ImporterMap.Add(ImportFileType.QuizMaker, providerQuizmaker);
                        providerQuizmaker.ContinuationError += ProcessContinuationError;
                        break;
                    case ImportFileType.Engage:
                        var providerEngage = new ImportContent(ImportFileType.Engage, new EngageImporter());
                        ImporterMap.Add(ImportFileType.Engage, providerEngage);
                        providerEngage.ContinuationError += ProcessContinuationError;
                        break;
                    case ImportFileType.QuestionsFromFile:
                        var providerQuestionFile = new ImportContent(ImportFileType.QuestionsFromFile, new QuestionFileImporter());
                        ImporterMap.Add(ImportFileType.QuestionsFromFile, providerQuestionFile);
                        providerQuestionFile.ContinuationError += ProcessContinuationError;
                        break;
                }
            }
        }

        /// <summary>
        /// Forwards task status text to the panel.
        /// </summary>
        private void TaskStatusMessageChanged(ImportTask task, string statusMessage)
        {
            ImportMainPanel.SetStatusMessage(statusMessage);
        }

        /// <summary>
        /// Forwards task progress percentages to the panel.
        /// </summary>
        private void TaskProgressChanged(ImportTask task, int percent)
        {
            ImportMainPanel.UpdateProgress(percent);
        }

        private void TaskProgressTypeChanged(ImportTask task, ProgressType progressType)
        {
            // Only busy-message and progress-bar types change the display; any other ProgressType
            // is ignored.
            switch (progressType)
            {
                case ProgressType.BusyMessage:
                    ShowProgressBusy();
                    break;
                case ProgressType.ProgressBar:
                    ShowProgressPercentage();
                    break;
            }
        }

        private void ShowProgress()
        {
            // Shows the progress view again and refreshes the buttons for whatever view the panel
            // now reports.
            ImportMainPanel.ShowProgress();
            UpdateButtons(ImportMainPanel.View);
        }

        private void ShowProgressPercentage()
        {
            ImportMainPanel.ShowProgressPercentage();
        }

        private void ShowProgressBusy()
        {
            ImportMainPanel.ShowProgressBusy();
        }

        private FailureResponse ShowErrorsSynchronous(ElbeLia.Import.Common.Interfaces.ImportErrorDescription errorDescription,
                                                      MessageBoxIcon icon, bool showRetry, bool showContinue)
        {
            // With no usable panel there is nobody to ask, so the error is treated as if the user
            // cancelled.
            if (ImportMainPanel == null || ImportMainPanel.IsDisposed)
                return FailureResponse.Cancelled;

            // The proxy asks the user through the panel, and the answer is read from it after
            // GetUserResponse returns.
            var waitResponseProxy = new WaitResponseProxy(ImportMainPanel);

            waitResponseProxy.GetUserResponse(errorDescription, icon, showRetry, showContinue);
            return waitResponseProxy.FailureResponse;
        }

        private void ShowImportType()
        {
            ImportMainPanel.ShowImportType();
        }

        internal void ShowSlideSelector(IImportViewData projectInfo, string filename, ImportFileType importType)
        {
            // Switches the panel to slide selection for the fetched project.
            ImportMainPanel.ShowSlideSelector(filename, importType, projectInfo);

            // The keep-source-scene choice is offered only for Storyline and Template sources.
            ImportButtons.ShowKeepSourceScene = (importType == ImportFileType.Storyline || importType == ImportFileType.Template);
            // Recomputed here because the slide selector may open with items already selected, for
            // example after SelectAll on a Storyline file.
            ImportButtons.ImportButton.Enabled = ImportMainPanel.HasSelectedItems;
        }

        private void CloseDialog(DialogResult dialogResult, bool isNewStory, List<ISlide> slides, IScene scene)
        {
            // Dialog is null when the panel is not hosted in an InsertSlidesTabDialog, and then
            // nothing is finished.
            if (Dialog != null)
                Dialog.Finish(dialogResult, isNewStory, slides, scene);
        }

        private void Scenes_SelectedIndexChanged(object sender, EventArgs e)
        {
            ImportButtons.UpdateControls();
        }

        private Size GetStorySize()
        {
            // An empty StorySize means unset. The current project's size is used, or 720×540 when
            // no project is open.
            if (StorySize == Size.Empty) 
                return ProjectProvider.Current != null ? ProjectProvider.Current.Size : new Size(720, 540);             

            return StorySize;
        }

        //The size of the story to which the import will go
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        private Size StorySize { get; set; }

        //The size of the presentation from which the import grabs its data (used in PowerPoint)
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Size PresentationSize
        {
            // Filled from the fetched info in FetchImportInfoComplete and passed to
            // ImportResizeOptions as the source size.
            get { return presentationSize; }
            set
            {
                presentationSize = value;
            }
        }

        /// <summary>
        /// ResizeMode, ResizeFillAnchor, UseDefaultCropRectangleForAllSlides and
        /// DefaultCropRectangle are passed unchanged into ImportResizeOptions by
        /// CreateImportContext.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ResizeMode ResizeMode { get; set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ResizeFillAnchor ResizeFillAnchor { get; set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool UseDefaultCropRectangleForAllSlides { get; set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Rectangle DefaultCropRectangle { get; set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<Rectangle> CropRectangles
        {
            get
            {
                // A new list is built on every read, with one rectangle per calculator.
                var cropRectangles = new List<Rectangle>();
                if (resizeCalculators != null)
                {
                    foreach (var resizeCalculator in resizeCalculators)
                    {
                        // A null calculator falls back to DefaultCropRectangle. For example,
                        // calculators [c0, null, c2] give [c0.CropRectangle, DefaultCropRectangle,
                        // c2.CropRectangle].
                        cropRectangles.Add(resizeCalculator != null
                                               ? resizeCalculator.CropRectangle
                                               : DefaultCropRectangle);
                    }
                }
                return cropRectangles;
            }
        }

        /// <summary>
        /// Button list for each state
        /// </summary>
        internal protected virtual void UpdateButtons(ImportView importView)
        {
            // Only the slide-select view shows an action button. Replace is chosen when a shape is
            // being replaced, otherwise Import.
            switch (importView)
            {
                case ImportView.SlideSelect:
                    if (currentShape != null)
                        ImportButtons.ShowReplace();
                    else
                        ImportButtons.ShowImport();
                    break;

                case ImportView.TypeSelect:
                case ImportView.Progress:
                case ImportView.Complete:
                case ImportView.Error:
                    // Type selection, progress, completion and error views show no action buttons.
                    ImportButtons.ShowNone();
                    break;
            }

            // Runs after every view change so the controls match the new button set.
            ImportButtons.UpdateControls();
        }

        private void ImportMainPanel_ViewChanged(object sender, ImportView view)
        {
            // Keeps the buttons in step with each panel view change.
            UpdateButtons(view);
        }

        /// <summary>
        /// ProjectInfo
        /// </summary>
        protected IImportViewData ProjectInfo
        {
            get
            {
                // Holds the data returned by the last successful fetch, which PerformImport passes
                // as SlideInfo.
                return projectInfo;
            }
            private set
            {
                // The previous info is disposed before it is replaced, so assigning null disposes
                // the current info.
                if (projectInfo != null)
                    projectInfo.Dispose();

                projectInfo = value;
            }
        }

        /// <summary>
        /// Path of the fetched file, set only after a successful fetch and used by PerformImport.
        /// </summary>
        private string Filename { get; set; }
        /// <summary>
        /// Chooses the importer through Importer and PerformImport. ShowSlideSelectionUI sets it.
        /// </summary>
        public ImportFileType ImportFileType { get; set; }
        private IImportViewData projectInfo;
        /// <summary>
        /// The one outstanding fetch or import task. Completion handlers, OnClosing and Dispose
        /// read it, and the handlers dispose and clear it.
        /// </summary>
        private ImportTask importTask;
        private ImportContent importStory;
        private ImportContent importPowerPoint;
        /// <summary>
        /// Size.Empty means no presentation size is known yet.
        /// </summary>
        private Size presentationSize = Size.Empty;

        private bool ImportRunning
        {
            get
            {
                // A task counts as running until it is disposed, which happens in the completion
                // handlers' finally blocks or in Dispose.
                return importTask != null && !importTask.IsDisposed;
            }
        }


        /// <summary>
        /// ShowSlideSelectionUI
        /// </summary>
        public virtual void ShowSlideSelectionUI(string filePath, ImportFileType importFileType, object userData = null)
        {
            ImportFileType = importFileType;

            // A second fetch is ignored while a fetch or import task is still alive.
            if (ImportRunning)
                return;

            // An empty or null path starts nothing.
            if (!string.IsNullOrEmpty(filePath))
            {
                var importer = Importer;
                if (importer != null)
                {
                    // Tabs stay disabled until FetchImportInfoComplete runs, and Cancel stays
                    // disabled there too if the importer cannot cancel a thumbnail fetch.
                    Dialog.TabsEnabled = false;

                    if (!importer.SupportsThumbnailCancel)
                        Dialog.DisableCancel();

                    // The fetch runs on the task server. The lambda captures this importer and
                    // path, so later changes to ImportFileType do not affect it.
                    var taskStatus = ProgramState.TaskServer.RunTaskAsync((progress) =>
                    {
                        return importer.FetchImportInfo(filePath, progress);
                    });

                    // A thumbnails operation carries no ImportContext and passes userData through
                    // to the completion handler.
                    importTask = new ImportTask(filePath, importFileType, ElbeLia.Import.Common.Interfaces.ImportOperation.Thumbnails, taskStatus, null, userData);

                    importTask.ProgressChanged += TaskProgressChanged;
                    // Progress-type switching is hooked only when selection progress is shown,
                    // matching the busy display below.
                    if (ShowSelectionProgress)
                        importTask.ProgressTypeChanged += TaskProgressTypeChanged;

                    importTask.StatusMessageChanged += TaskStatusMessageChanged;
                    // FetchImportInfoComplete receives the fetched info as its objectState.
                    importTask.TaskCompleted += FetchImportInfoComplete;

                    if (ShowSelectionProgress)
                        ShowProgressBusy();

                    // Ready is called only after every handler is attached, so the task's events
                    // find their handlers in place.
                    taskStatus.Ready();
                }
            }
        }

        protected virtual bool ShowSelectionProgress
        {
            // Derived tabs can return false to fetch without showing the busy indicator.
            get { return true; }
        }

        public virtual void FetchImportInfoComplete(ImportTask task, bool complete, bool cancelled, object objectState)
        {
            try
            {
                // Undoes the tab and cancel locks set in ShowSlideSelectionUI.
                if (Dialog != null)
                {
                    Dialog.TabsEnabled = true;
                    Dialog.EnableCancel();
                }

                // All handlers are removed before any early return, so a finished task calls
                // nothing further on this tab.
                task.ProgressChanged -= TaskProgressChanged;
                task.ProgressTypeChanged -= TaskProgressTypeChanged;
                task.StatusMessageChanged -= TaskStatusMessageChanged;
                task.TaskCompleted -= FetchImportInfoComplete;

                // On cancel or a missing panel nothing is shown, but the finally block still
                // releases the task.
                if (cancelled || ImportMainPanel == null)
                    return;

                // The explicit cast passes null through but throws InvalidCastException for any
                // other type of state.
                var info = (IImportViewData)objectState;
                
                if (info != null)
                {
                    // Carries the caller's userData from the type-selection event onto the fetched
                    // info.
                    info.UserData = task.UserData;

                    var provider = Importer;
                    if (provider != null)
                    {
                        // The importer turns the fetched status into an error description whose
                        // Succeeded flag picks the branch.
                        var error = provider.ProcessFetchCompleteErrorStatus(task.Filename, info.Status);

                        if (error.Succeeded)
                        {
                            // The ProjectInfo setter disposes any info from an earlier fetch.
                            ProjectInfo = info;
                            Filename = task.Filename;
                            PresentationSize = info.PresentationSize;

                            //If we are opening a storyline file, select all slides by default
                            if (task.ImportType == ImportFileType.Storyline)
                                info.SelectAll();

                            // Shows the selector before the scene defaults are set from the task
                            // type.
                            ShowSlideSelector(info, task.Filename, task.ImportType);

                            ConfigureImportButtonsForSlideSelection(task);
                        }
                        else
                        {                           
                            // A failed fetch's info is not kept, and it is disposed unless a
                            // derived tab keeps it.
                            if (DisposeProjectInfo)
                                info.Dispose();

                            // Continue is offered only when cancelling should restart the wizard,
                            // and choosing it returns to type selection.
                            FailureResponse response =
                                ShowErrorsSynchronous(error, MessageBoxIcon.Error, false,
                                                      CancelAction == ImportCancelAction.RestartWizard);

                            if (response == FailureResponse.Continue)
                            {
                                ShowImportType();
                            }
                        }
                    }
                }

                // Resets the progress bar on both the success and failure paths.
                if (ImportMainPanel != null)
                    ImportMainPanel.UpdateProgress(0);
            }
            finally
            {
                // Runs on every path, including exceptions, so ImportRunning becomes false once
                // the handler ends.
                if (importTask != null)
                {
                    importTask.Dispose();
                    importTask = null;
                }
            }
        }

        protected virtual string GetSceneNameFromTask(ImportTask task)
        {
            // The default scene name is the file name without its extension, for example
            // "Course.story" gives "Course".
            return Path.GetFileNameWithoutExtension(task.Filename);
        }

        /// <summary>
        /// ConfigureImportButtonsForSlideSelection
        /// </summary>
        private void ConfigureImportButtonsForSlideSelection(ImportTask task)
        {
            // Sets the scene name shown in the buttons before choosing the default target.
            ImportButtons.SceneName = GetSceneNameFromTask(task);

            // Storyline defaults to keeping the source scenes, Template to the current scene, and
            // every other type to a new scene.
            if (task.ImportType == ImportFileType.Storyline)
            {
                ImportButtons.Scenes.SelectedEnum = InsertSlideTarget.SameAs;
            }
            else if (task.ImportType == ImportFileType.Template)
            {
                ImportButtons.Scenes.SelectedEnum = InsertSlideTarget.CurrentScene;
            }
            else
            {
                ImportButtons.Scenes.SelectedEnum = InsertSlideTarget.NewScene;
            }
        }

        /// <summary>
        /// CreateCreateSceneSettings
        /// </summary>
        public CreateSceneSettings CreateCreateSceneSettings()
        {
            var result = new CreateSceneSettings();

            // The scene choice is stored as an enum in the Scenes control and cast back here.
            InsertSlideTarget target = (InsertSlideTarget)ImportButtons.Scenes.SelectedEnum;

            // Replacing a shape always targets the current scene, whatever the user picked.
            if (currentShape != null)
                target = InsertSlideTarget.CurrentScene;

            switch (target)
            {
                // Keep the source file's own scenes.
                case InsertSlideTarget.SameAs:
                    result.KeepSourceScenes = true;
                    result.InsertInNewScene = false;
                    result.Scene = null;
                    break;

                // Put every imported slide in one new scene.
                case InsertSlideTarget.NewScene:
                    result.KeepSourceScenes = false;
                    result.InsertInNewScene = true;
                    result.Scene = null;
                    break;

                case InsertSlideTarget.CurrentScene:
                    // Falls back to a new scene when no current scene exists.
                    IScene currentScene = ProgramState.CurrentScene;
                    if (currentScene != null)
                    {
                        result.InsertInNewScene = false;
                        result.Scene = currentScene;

                        // Insertion after the current slide happens only when ProjectProvider's
                        // current scene is the same scene, matched by Guid, and a slide is
                        // current. Otherwise InsertInExistingSceneAfter is left unset.
                        if (ProjectProvider.CurrentScene != null && currentScene.Guid == ProjectProvider.CurrentScene.Guid &&
                            ProjectProvider.CurrentSlide != null)
                            result.InsertInExistingSceneAfter = ProjectProvider.CurrentSlide;
                    }
                    else
                    {
                        result.KeepSourceScenes = false;
                        result.InsertInNewScene = true;
                        result.Scene = null;
                    }
                    break;
            }

            // The name is copied whatever the target, and importers can ignore it when no new
            // scene is made.
            result.NewSceneName = ImportButtons.SceneName;
            return result;
        }

        /// <summary>
        /// CreateImportContext
        /// </summary>
        private ImportContext CreateImportContext(bool usePresentationSizeForNewProjects)
        {
            // Story size falls back to the project or default size when StorySize is unset.
            Size storySize = GetStorySize();

            // Bundles source and target sizes, resize and crop choices, and whether a new story
            // must be created, with the scene settings built from the current button state.
            ImportOptions options = new ImportOptions(new ImportResizeOptions(PresentationSize, storySize, usePresentationSizeForNewProjects, ResizeMode, ResizeFillAnchor, UseDefaultCropRectangleForAllSlides, DefaultCropRectangle, CropRectangles, ImportContext.NeedToCreateStory()), CreateCreateSceneSettings());

            return new ImportContext(options);
        }


        /// <summary>
        /// ImportButton_Click
        /// </summary>
        private void ImportButton_Click(object sender, EventArgs e)
        {
            // The button only forwards to the overridable PerformImport.
            PerformImport();
        }

        /// <summary>
        /// PerformImport
        /// </summary>
        protected virtual void PerformImport()
        {
            // Clicks are ignored while a fetch or import task is alive.
            if (ImportRunning)
                return;

            // The entry is normally present because Importer created it during
            // ShowSlideSelectionUI. Unlike SelectImporter, this indexer does not create one.
            var provider = ImporterMap[ImportFileType];
            if (provider != null)
            {
                // Tabs and, when unsupported, Cancel stay locked until ImportComplete re-enables
                // them.
                Dialog.TabsEnabled = false;

                if (!provider.SupportsImportCancel)
                    Dialog.DisableCancel();

                // Only PowerPoint imports let a new project take the presentation's size.
                bool usePresentationSizeForNewProjects = (ImportFileType == ImportFileType.PowerPoint);

                ImportContext context = CreateImportContext(usePresentationSizeForNewProjects);

                // The importer is prepared with the context before the background task starts.
                provider.PrepareForImport(context);

                // Uses the Filename and ProjectInfo left by the last successful fetch.
                var args = new ElbeLia.Import.Common.Interfaces.ImportArgs
                {
                    Filename = Filename,
                    Context = context,
                    SlideInfo = ProjectInfo,
                    CurrentShape = currentShape
                };

                // The import itself runs on the task server, and its result reaches ImportComplete
                // as state.
                var taskStatus = ProgramState.TaskServer.RunTaskAsync(progress => provider.Import(args, progress));

                // Unlike the thumbnail fetch, this task carries the context so ImportComplete can
                // commit or abort it.
                importTask = new ImportTask(Filename, ImportFileType, ElbeLia.Import.Common.Interfaces.ImportOperation.Import, taskStatus, context, null);

                importTask.ProgressChanged += TaskProgressChanged;
                importTask.ProgressTypeChanged += TaskProgressTypeChanged;
                importTask.StatusMessageChanged += TaskStatusMessageChanged;
                importTask.TaskCompleted += ImportComplete;
                // Progress starts as a busy message until the task switches type, and Ready is
                // called after all handlers are attached.
                ShowProgressBusy();
                taskStatus.Ready();
            }
        }

        /// <summary>
        /// Handles import completion. It either commits or aborts the context, and it decides
        /// whether the dialog closes.
        /// </summary>
        private void ImportComplete(ImportTask task, bool completed, bool cancelled, object state)
        {
            // None means the dialog stays open, which is what the finally block checks.
            DialogResult results = DialogResult.None;
            bool newStory = false;
            List<ISlide> createdSlides = null;
            IScene primaryCreatedScene = null;

            try
            {
                if (ImportMainPanel != null)
                    ImportMainPanel.UpdateProgress(0);

                // Undoes the locks set in PerformImport.
                if (Dialog != null)
                {
                    Dialog.TabsEnabled = true;
                    Dialog.EnableCancel();
                }

                // Handlers are removed before any branch so the finished task calls nothing
                // further on this tab.
                task.ProgressChanged -= TaskProgressChanged;
                task.ProgressTypeChanged -= TaskProgressTypeChanged;
                task.StatusMessageChanged -= TaskStatusMessageChanged;
                task.TaskCompleted -= ImportComplete;

                // On cancel the context is aborted. Then the wizard either restarts at type
                // selection or the dialog closes with Cancel. A task without a context leaves the
                // dialog as it is.
                if (cancelled)
                {
                    if (task.ImportContext != null)
                    {
                        task.ImportContext.Abort();
                        if (CancelAction == ImportCancelAction.RestartWizard)
                            ShowImportType();
                        else
                            results = DialogResult.Cancel;
                    }
                }
                else
                {
                    // Looks the importer up by the task's own type rather than the current
                    // ImportFileType.
                    var provider = SelectImporter(task.ImportType);
                    if (provider != null)
                    {
                        // The importer judges the import result and decides success or failure.
                        var error = provider.ProcessImportCompleteErrorStatus(task.Filename, state, false);
                        if (error.Succeeded)
                        {
                            // Changes are committed before the created slides and scene are read
                            // from the context.
                            task.ImportContext.Commit();

                            results = DialogResult.OK;
                            newStory = task.ImportContext.IsNewStory;
                            createdSlides = task.ImportContext.CreatedSlides;
                            primaryCreatedScene = task.ImportContext.PrimaryCreatedScene;

                            // Report slide insertions
                            foreach (var result in createdSlides.OfType<IStorylineSlideBase>().Select(sb => sb.GetInteraction()).OfType<IResultsInteraction>())
                            {
                                result.Source = ResultsInteractionSource.StorylineImport;
                                result.ReportResultSlideInsertion();
                            }

                            // Returning still runs the finally block, which closes the dialog with
                            // OK.
                            return;
                        }

                        // A failed import is rolled back before the user is asked what to do.
                        task.ImportContext.Abort();
                        FailureResponse response = ShowErrorsSynchronous(error, MessageBoxIcon.Error, false, CancelAction == ImportCancelAction.RestartWizard);
                      
                        // Continue, offered only when cancelling restarts the wizard, returns to
                        // type selection with the dialog still open.
                        if (response == FailureResponse.Continue)
                        {
                            ShowImportType();
                        }
                    }
                }
            }
            finally
            {
                // The dialog is closed only after the task is released, and only when a task was
                // still recorded.
                if (importTask != null)
                {
                    importTask.Dispose();
                    importTask = null;

                    // Passes the new-story flag, created slides and primary scene, which stay at
                    // their defaults for a cancel.
                    if (results != DialogResult.None) // Don't close if we did not get a result.
                        CloseDialog(results, newStory, createdSlides, primaryCreatedScene);
                }
            }
        }

        /// <summary>
        /// Dialog
        /// </summary>
        public InsertSlidesTabDialog Dialog
        {
            // The dialog is whatever form hosts the panel, found through FindForm.
            get
            {
                if (ImportMainPanel != null)
                    return ImportMainPanel.FindForm() as InsertSlidesTabDialog;

                // Null when there is no panel.
                return null;
            }
        }

        /// <summary>
        /// Activating
        /// </summary>
        public override void Activating()
        {
            // Lets the panel refresh when the tab is about to show.
            ImportMainPanel.Activated();
        }

        /// <summary>
        /// Activated
        /// </summary>
        public override void Activated()
        {
            // Moves focus to the slide picker once the tab is shown.
            FocusSelectedSlidePicker();
        }

        /// <summary>
        /// CancelClicked
        /// </summary>
        public override void CancelClicked()
        {
            // Dismisses any error prompt the panel is waiting on.
            ImportMainPanel.CancelErrorWaiting();
        }

        /// <summary>
        /// OnClosing
        /// </summary>
        public override bool OnClosing()
        {
            // With no task alive, the base class alone decides.
            var result = base.OnClosing();

            if (!ImportRunning)
                return result;

            // A finished but not yet released task never blocks closing.
            if (ImportTaskCompleted())
            {
                result = true;
            }
            else
            {
                // Cancel is assumed supported when there is no importer for the current type.
                bool cancelSupported = true;

                var importer = Importer;
                if (importer != null)
                {
                    // Support depends on whether the running task is a thumbnail fetch or an
                    // import.
                    cancelSupported = importer.SupportsCancel(importTask.Operation);
                }

                // If cancel is supported and the task isn't done, try to cancel.
                if (cancelSupported && !ImportTaskCompleted())
                {
                    // After cancelling, the close goes ahead only if the importer is paused on an
                    // error, otherwise it is refused. When cancel is unsupported the base result
                    // stands.
                    importTask.CancelTask();
                    result = IsPausedOnImportError(importer);
                }
            }

            // Runs on every path with a task alive, so a pending error prompt does not stay open.
            CancelErrorDisplayForCompletedImport();
            return result;
        }

        private bool IsPausedOnImportError(ImportContent importer)
        {
            // With no importer there can be no pause on error.
            if (importer == null) 
                return false;

            return importer.PausedOnError;
        }

        private void CancelErrorDisplayForCompletedImport()
        {
            // Skipped once the panel is gone or disposed.
            if (ImportMainPanel != null && !ImportMainPanel.IsDisposed)
                ImportMainPanel.CancelErrorWaiting();
        }

        private bool ImportTaskCompleted()
        {
            // False when no task exists.
            return (importTask != null && importTask.Completed);
        }

        /// <summary>
        /// RestartWizard sends cancels and accepted errors back to type selection. Other values
        /// close the dialog with Cancel after a cancelled import.
        /// </summary>
        public ImportCancelAction CancelAction { get; set; }

        public static string BrowseForQuizmakerProject()
        {
            // Stays empty when the user cancels the dialog.
            string projectPathToOpen = string.Empty;

            //Display the open file dialog
            using (var openFileDialog = new OpenFileDialog())
            {
                openFileDialog.Filter = Resources.QuizmakerFilesFilter;
                // FilterIndex is 1-based, so this preselects the second filter in the list.
                openFileDialog.FilterIndex = 2;
                openFileDialog.InitialDirectory = Zaldaren.Windows.Forms.Instances.EnvironmentSettings.QuizmakerDirectory;

                if (Zaldaren.Windows.Forms.VisualStyles.Dialog.ShowDialog(openFileDialog) == DialogResult.OK)
                {
                    projectPathToOpen = openFileDialog.FileName;

                    //Remember the new folder
                    Zaldaren.Windows.Forms.Instances.EnvironmentSettings.QuizmakerDirectory = Path.GetDirectoryName(projectPathToOpen);
                }
            }

            return projectPathToOpen;
        }

        public static string BrowseForQuestionFile()
        {
            // Empty when the user cancels.
            string filepath = string.Empty;

            //Display the open file dialog
            using (var openFileDialog = new OpenFileDialog())
            {
                openFileDialog.Filter = Resources.QuestionFilesFilter;
                openFileDialog.FilterIndex = 2;
                // Uses the stored question folder, or the project browse folder when none is
                // stored.
                openFileDialog.InitialDirectory = Zaldaren.Windows.Forms.Instances.EnvironmentSettings.GetSetting("QuestionImportDirectory", Zaldaren.Windows.Forms.Instances.EnvironmentSettings.ProjectBrowseDirectory);

                // Runs when the user confirms a file. Setting Cancel keeps the dialog open so
                // another file can be chosen.
                openFileDialog.FileOk += (sender, args) =>
                {
                    OpenFileDialog fileDialog = (OpenFileDialog)sender;
                    if (!File.Exists(fileDialog.FileName))
                    {
                        args.Cancel = true;
                        ShowInvalidFileSelectionDialog(Resources.CannotOpenFile);
                    }

                    // The extension, with its leading dot, must be one of the supported
                    // question-file extensions.
                    if (!QuestionFileExtensionMap.IsFileExtensionValid(Path.GetExtension(fileDialog.FileName)))
                    {
                        args.Cancel = true;
                        // The message lists the supported extensions joined with commas.
                        ShowInvalidFileSelectionDialog(string.Format(Resources.SelectedQuestionFileIsInvalid, string.Join(",", QuestionFileExtensionMap.GetSupportedExtensions())));
                    }
                };

                if (Zaldaren.Windows.Forms.VisualStyles.Dialog.ShowDialog(openFileDialog) == DialogResult.OK)
                {
                    filepath = openFileDialog.FileName;

                    //Remember the new folder
                    string filepathDirectory = Path.GetDirectoryName(filepath);
                    // A directory is stored only when one can be derived from the path.
                    if (!string.IsNullOrEmpty(filepathDirectory))
                        Zaldaren.Windows.Forms.Instances.EnvironmentSettings.SetSetting("QuestionImportDirectory", filepathDirectory);
                }
            }

            return filepath;
        }

        /// <summary>
        /// BrowseForStorylineProject
        /// </summary>
        public static string BrowseForStorylineProject()
        {
            // Empty when the user cancels.
            string projectPathToOpen = string.Empty;

            //Display the open file dialog
            using (var openFileDialog = new OpenFileDialog())
            {
                openFileDialog.Filter = Zaldaren.Windows.Forms.Instances.EnvironmentSettings.ProjectOpenFilter;
                openFileDialog.InitialDirectory = Zaldaren.Windows.Forms.Instances.EnvironmentSettings.ProjectBrowseDirectory;
                openFileDialog.FilterIndex = 2;
                // openFileDialog_FileOk rejects files the program cannot open before the dialog
                // closes.
                openFileDialog.FileOk += openFileDialog_FileOk;

                if (Zaldaren.Windows.Forms.VisualStyles.Dialog.ShowDialog(openFileDialog) == DialogResult.OK)
                {
                    projectPathToOpen = openFileDialog.FileName;

                    //Remember the new folder
                    ProjectBrowseFolder.Remember(Path.GetDirectoryName(openFileDialog.FileName));
                }
            }

            return projectPathToOpen;
        }

        private static void openFileDialog_FileOk(object sender, CancelEventArgs e)
        {
            var dialog = sender as OpenFileDialog;
            // Only OpenFileDialog senders are checked. Anything else leaves Cancel unchanged.
            if (dialog != null)
            {
                // Accepts only an existing file whose extension matches DefaultExt or
                // DefaultTemplateExt, ignoring case.
                if (File.Exists(dialog.FileName))
                {
                    const char separator = ',';
                    string extension = Path.GetExtension(dialog.FileName);
                    // Both settings are joined with a comma and split again into candidates.
                    // Path.GetExtension includes the leading dot, so a match needs the settings
                    // stored in the same form.
                    string[] extArray = (Zaldaren.Windows.Forms.Instances.EnvironmentSettings.DefaultExt + separator + Zaldaren.Windows.Forms.Instances.EnvironmentSettings.DefaultTemplateExt).Split(separator);
                    foreach (string ext in extArray)
                    {
                        if (String.Compare(ext, extension, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            e.Cancel = false;
                            return;
                        }
                    }
                }

                // A missing file or an unmatched extension keeps the dialog open and explains why.
                e.Cancel = true;
                ShowInvalidFileSelectionDialog(string.Format(Zaldaren.Resources.Properties.Resources.FileCannotBeOpenedBy, AssemblyEx.GetEntryAssembly().GetName().Name));
            }
        }

        private static void ShowInvalidFileSelectionDialog(string message)
        {
            // Informational box with an OK button, used by the file-validation handlers.
            MessageBoxEx.Show(message, Zaldaren.Resources.Properties.Resources.Information, MessageBoxButtons.OK, MessageBoxIcon.Information);  
        }

        /// <summary>
        /// BrowseForPowerPointProject
        /// </summary>
        public static string BrowseForPowerPointProject()
        {
            // Empty when the user cancels.
            string filepath = string.Empty;

            //Display the open file dialog
            using (var openFileDialog = new OpenFileDialog())
            {
                // Filter and starting folder come from ImportSettings, and the chosen folder is
                // saved back there.
                openFileDialog.Filter = ImportSettings.PowerPointOpenFilter;
                openFileDialog.FilterIndex = 2;
                openFileDialog.InitialDirectory = ImportSettings.PowerPointDirectory;

                if (Zaldaren.Windows.Forms.VisualStyles.Dialog.ShowDialog(openFileDialog) == DialogResult.OK)
                {
                    //Remember the new folder
                    ImportSettings.PowerPointDirectory = Path.GetDirectoryName(openFileDialog.FileName);
                    filepath = openFileDialog.FileName;
                }
            }

            return filepath;
        }

        public static string BrowseForEngageProject()
        {
            // Empty when the user cancels.
            string filepath = string.Empty;

            //Display the open file dialog
            using (var openFileDialog = new OpenFileDialog())
            {
                openFileDialog.Filter = Resources.EngageFilter;
                openFileDialog.FilterIndex = 2;
                // Starts in the last Engage folder, which is updated after a file is chosen.
                openFileDialog.InitialDirectory = Zaldaren.Windows.Forms.Instances.EnvironmentSettings.EngageDirectory;

                if (Zaldaren.Windows.Forms.VisualStyles.Dialog.ShowDialog(openFileDialog) == DialogResult.OK)
                {
                    filepath = openFileDialog.FileName;

                    //Remember the new folder
                    Zaldaren.Windows.Forms.Instances.EnvironmentSettings.EngageDirectory = Path.GetDirectoryName(filepath);
                }
            }

            return filepath;
        }

        protected override void Dispose(bool disposing)
        {
            // Teardown runs whatever the disposing flag: events first, then importers, project
            // info and any live task, then the base class.
            DetachUIEvents();
            DisposeProviderMap();

            if (DisposeProjectInfo)
                ProjectInfo = null;

            if (importTask != null)
            {
                // Releases a task that is still alive when the tab goes away.
                importTask.Dispose();
                importTask = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Used with Control.Invoke in ProcessContinuationError to run ShowProgress on the panel's
        /// thread.
        /// </summary>
        private delegate void ShowProgressHandler();
    }
}
