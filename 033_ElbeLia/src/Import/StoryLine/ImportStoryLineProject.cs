/*
 * Lets the user pick scenes and slides from another story file and copies them into the open
 * project. Load builds a tree of import items, scenes with slide children and thumbnails, either
 * from a project summary stored in the file or by opening the file into a private StoryFile.
 * Import opens that file if Load did not, gives the source scenes and slides fresh guids,
 * renumbers text-entry variables and records jump targets. It then pastes the selected slides, as
 * serialised clipboard data, into new scenes, the current scene or new question banks, and
 * afterwards repoints jump triggers and draw-from-bank slides to the copies. Load must run before
 * Import, because Import reads the item list that Load fills.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Autofac;
using Zaldaren;
using Zaldaren.Collections;
using Zaldaren.ComponentModel;
using Zaldaren.Design;
using static Zaldaren.Design.AssetMessages;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using Zaldaren.IO;
using Zaldaren.Model;
using ElbeLia.Import.Common;
using ElbeLia.Properties;
using ElbeLia.Quiz;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;
using ElbeLia.Shared;
using ElbeLia.Slides;
using static ElbeLia.Story;
using Zaldaren.Text.Forms;
using Zaldaren.Threading;
using Zaldaren.Timeline.Model;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using System.IO;
using System.Linq;
using Zaldaren.Wpf;
using Zaldaren.ApplicationDispatcher;
using Zaldaren.Design.TabOrder;

namespace ElbeLia.Import.StoryLine
{
    using ProgressEventArgs = Zaldaren.ComponentModel.ProgressEventArgs;

    /// <summary>
    /// Owns the opened source story and the summary and releases them on dispose. The two
    /// constructor flags hold for the instance's lifetime: whether source slides are disposed after
    /// pasting, and whether the clipboard data is built to create new variables.
    /// </summary>
    public sealed class ImportStoryLineProject : DisposableBase, IImportViewData
    {

        /// <summary>
        /// Source project opened for thumbnails or for importing; each Load replaces it and
        /// DisposeNewStoryFile closes it.
        /// </summary>
        private StoryFile? newstoryfile;
        private ProjectSummary? summary;
        /// <summary>
        /// Set while a file is being loaded so StoryFile_Progress has a target to forward load
        /// progress to; LoadFromFileWithProgress clears it again.
        /// </summary>
        private IProgress? progressReporter;
        /// <summary>
        /// Share of the overall bar given to loading the source. It is 0.5 during Import and null
        /// otherwise, in which case scaling uses 1.
        /// </summary>
        private float? projectLoadProgressWeight;
        private int currentTaskProgressValue;
        private int currentTaskMaxProgressValue;
        private int overallProgressValue;
        private int overallMaxProgressValue;
        /// <summary>
        /// Scene items with slide children shown for selection. During Import their Guid values are
        /// rewritten to the regenerated source guids, so lookups by item guid still find the
        /// matching source objects.
        /// </summary>
        private List<IImportItem>? items;
        public string Filename { get; private set; }
        /// <summary>
        /// Every slide produced by pastes on this instance. It drives the import-complete callbacks
        /// and the alt-text dispatch, and it is returned in the result.
        /// </summary>
        private readonly List<ISlideBase> createdslides = new List<ISlideBase>();
        private bool DeleteSlidesAfterUse { get; }
        private bool CreateNewVariables { get; }

        public ImportStoryLineProject(bool deleteSlidesAfterUse, bool createNewVariables)
        {
            DeleteSlidesAfterUse = deleteSlidesAfterUse;
            CreateNewVariables = createNewVariables;
        }

        /// <summary>
        /// Old and new guid of each pasted slide. After the undo group closes, these pairs are
        /// applied to every destination scene.
        /// </summary>
        private IList<OldNewGuid> Guids = new List<OldNewGuid>();
        /// <summary>
        /// Reused list of old-to-new pairs. It first holds the regenerated source scene, slide and
        /// variable guids. SaveJumpToOtherSceneTriggers then clears it and fills it with jump
        /// targets whose new guid starts empty and is filled in as slides and scenes are pasted.
        /// </summary>
        private IList<OldNewGuid> jumpToOtherSceneGuids = new List<OldNewGuid>();
        /// <summary>
        /// Maps a source question bank guid to the bank created for it in the destination;
        /// FixDrawSlides reads it.
        /// </summary>
        private IList<OldNewGuid> questionBankGuids = new List<OldNewGuid>();


        #region Overrides
        protected override void DisposeUnmanagedResources()
        {
        }

        protected override void DisposeManagedResources()
        {
            DisposeNewStoryFile();
        }

        /// <summary>
        /// Disposes the summary and closes the source story. A using statement over a null
        /// BatchOperation is legal and does nothing, so with no current project the close runs
        /// unbatched; otherwise it is batched on the current project.
        /// </summary>
        private void DisposeNewStoryFile()
        {
            if (summary != null)
            {
                this.summary.Dispose();
                this.summary = null;
            }
            if (newstoryfile != null)
            {
                using (ProjectFile.Current == null ? null : new BatchOperation("Close Import", ProjectFile.Current.Project, true, nameof(DisposeNewStoryFile)))
                {
                    this.newstoryfile.Close();
                    this.newstoryfile.Dispose();
                    this.newstoryfile = null;
                }
            }
        }

        #endregion

        /// <summary>
        /// Import recalculates overallMaxProgressValue from the selection, so a value set here only
        /// holds until the next Import.
        /// </summary>
        public void SetMaxProgress(int maxProgressSteps)
        {
            this.overallMaxProgressValue = maxProgressSteps;
        }



        /// <summary>
        /// The checks run in order and each returns its own result before anything else is touched:
        /// file in use, storage file, then missing or forbidden features checked against the
        /// current project's version and feature enforcers. On rejection the previous source story
        /// and items stay as they were.
        /// </summary>
        public _ImportResult Load(ProjectFile projectfile, string filename, IProgress progress)
        {
            if (FileHelper.IsFileInUse(filename))
                return _ImportResult.fileinuse;

            if (StoryFile.IsStorageFile(filename))
                return _ImportResult.storagefilenotsupported;

            if (StoryFile.IsMissingOrForbiddenFeatures(filename, ProjectFile.Current.FileVersionEnforcer, ProjectFile.Current.FeatureEnforcers))
                return _ImportResult.missingfeatures;

            DisposeNewStoryFile();

            return LoadProject(filename, progress);
        }



        /// <summary>
        /// Two paths fill items. A summary embedded in the file supplies names and stored
        /// thumbnails without opening the project; otherwise the project is opened into
        /// newstoryfile and thumbnails are rendered from its slides. An empty filename skips both
        /// and reports success with no items built.
        /// </summary>
        private _ImportResult LoadProject(string filename, IProgress progress)
        {
            if (!string.IsNullOrEmpty(filename))
            {
                // The handler stays attached only for this load; the finally block detaches it
                // even when loading throws.
                ProjectFile.Progress += (StoryFile_Progress);

                try
                {
                    progressReporter = progress;
                    Filename = filename;




                    // does the file specified contain a Projectsummary user file - if so use this for the list
                    this.summary = ProjectSummary.LoadFromFile(filename);
                    // When a summary exists, newstoryfile stays null and Import opens the file
                    // itself later.
                    if (summary != null)
                    {
                        progress.UpdateProgress(0);

                        items = new List<IImportItem>();

                        // One step per scene plus one per slide. Two scenes with 3 and 4 slides
                        // give (3+1)+(4+1) = 9 steps.
                        currentTaskMaxProgressValue = summary.Scenes.Sum(scene => scene.Slides.Count + 1);
                        currentTaskProgressValue = 0;

                        foreach (SceneSummary scene in summary.Scenes)
                        {
                            // The scene's step is counted even when the scene has no slides,
                            // although the next test leaves such a scene out of the list.
                            IncrementAndReportTaskProgress(progress);
                            if (scene.Slides.Count > 0)
                            {
                                ImportViewItem sceneItem = new ImportViewItem(scene.Name, scene.Guid, null);
                                sceneItem.Tag = scene;
                                foreach (SlideSummary slide in scene.Slides)
                                {
                                    // Copying the thumbnail into a new Bitmap gives the item its
                                    // own image, independent of the summary that is disposed
                                    // later. A missing thumbnail is replaced by a blank white 300
                                    // by 225 bitmap.
                                    Image image = slide.Thumbnail;
                                    if (image != null)
                                        image = new Bitmap(image);
                                    else
                                    {
                                        image = new Bitmap(300, 225);
                                        using (Graphics g = Graphics.FromImage(image))
                                        {
                                            g.Clear(Color.White);
                                        }
                                    }
                                    ImportViewItem slideItem = new ImportViewItem(slide.Name, slide.Guid, image);
                                    slideItem.Tag = slide;
                                    sceneItem.AddChild(slideItem);

                                    IncrementAndReportTaskProgress(progress);
                                }
                                items.Add(sceneItem);
                            }
                        }

                        progress.UpdateProgress(100);
                        return _ImportResult.success;
                    }


                    //create new story if summary file is missing
                    // This new story is used to help generate the list of scenes and slides, 
                    // as well as generate the thumbnails
                    // if we ever need to keep this in context, we should move it out to the second parameter of LoadFromMetaData as ref store
                    // and dispose from the calling context
                    this.newstoryfile = (StoryFile)ProjectFile.ProjectRules.CreateProjectFile();
                    newstoryfile.SuspendEvents();

                    // templates are not loaded
                    if (newstoryfile.LoadFromFile(filename, true, false) == OpenResult.Success)
                    {
                        progress.UpdateProgress(0);

                        items = new List<IImportItem>();

                        // Same step count as the summary path; this path also zeroes
                        // overallProgressValue.
                        currentTaskMaxProgressValue = newstoryfile.Project.Scenes.Sum(scene => scene.Slides.Count + 1);
                        // This branch resets both the overall counter and currentTaskProgressValue,
                        // so the task percentage starts from zero.
                        currentTaskProgressValue = 0;
                        overallProgressValue = 0;

                        // Unlike the summary path, scenes without slides are still listed here.
                        foreach (IScene scene in newstoryfile.Project.Scenes)
                        {
                            ImportViewItem sceneItem = new ImportViewItem(scene.Name, scene.Guid, null);
                            sceneItem.Tag = scene;
                            IncrementAndReportTaskProgress(progress);
                            foreach (ISlide sourceSlide in scene.Slides)
                            {
                                IThumbnailFactory factory = sourceSlide;

                                Image image;
                                // Draw-from-bank slides show a fixed shared image instead of a
                                // rendered thumbnail.
                                if (sourceSlide is IQuestionBankSlide)
                                {
                                    image = SR.GetSharedImage("Quiz.InteractionThumbs.drawfrombank.png");
                                }
                                else
                                {
                                    using IThumbnail? thumb = factory.GetThumbnail(100, sourceSlide.Guid);
                                    // The thumbnail is disposed at the end of this block, so its
                                    // image is copied first. A missing thumbnail or image leaves
                                    // the item without a picture.
                                    image = thumb?.Image == null ? null : new Bitmap(thumb.Image);
                                }

                                ImportViewItem slideItem = new ImportViewItem(sourceSlide.Name, sourceSlide.Guid, image);
                                slideItem.Tag = sourceSlide;
                                sceneItem.AddChild(slideItem);
                                IncrementAndReportTaskProgress(progress);
                            }

                            items.Add(sceneItem);
                        }

                        // Add question banks
                        if (newstoryfile.Project is Story sl)
                        {
                            // Question banks are added after the story scenes, and only when they
                            // hold slides. They do not advance progress, because the step count
                            // above covers story scenes only.
                            foreach (IScene qbscene in sl.QuizManager.QuestionBanks)
                            {
                                if (qbscene.Slides != null && qbscene.Slides.Count > 0)
                                {
                                    ImportViewItem qbitem = new ImportViewItem(qbscene.Name, qbscene.Guid, null);
                                    qbitem.Tag = qbscene;
                                    foreach (ISlide sourceSlide in qbscene.Slides)
                                    {
                                        IThumbnailFactory factory = sourceSlide;
                                        using IThumbnail? thumb = factory.GetThumbnail(100, sourceSlide.Guid);
                                        Bitmap image = thumb?.Image == null ? null : new Bitmap(thumb.Image);

                                        ImportViewItem slideItem = new ImportViewItem(sourceSlide.Name, sourceSlide.Guid, image);
                                        slideItem.Tag = sourceSlide;
                                        qbitem.AddChild(slideItem);
                                    }
                                    items.Add(qbitem);
                                }
                            }
                        }

                        progress.UpdateProgress(100);
                        return _ImportResult.success;
                    }
                    else
                    {
                        // A failed open releases the partly loaded story; items keep whatever a
                        // previous load left there.
                        DisposeNewStoryFile();
                        return _ImportResult.failure;
                    }
                }
                finally
                {
                    ProjectFile.Progress -= (StoryFile_Progress);
                }

            }

            // Reached only for an empty filename: the bar is completed and success is reported
            // without items.
            progress.UpdateProgress(100);
            return _ImportResult.success;
        }


        #region IImportData Members

        private string powerPointFile;

        public string PowerPointFile
        {
            get
            {
                return powerPointFile;
            }
            set
            {
                powerPointFile = value;
            }

        }



        /// <summary>
        /// Accepts and discards any value.
        /// </summary>
        public List<string> SlideThumbnailFileList
        {
            set
            {
            }
        }

        /// <summary>
        /// Returns Size.Empty until a source story is open. That is the case after a summary-based
        /// Load, until Import opens the file.
        /// </summary>
        public Size PresentationSize
        {
            get {
                if (newstoryfile == null || newstoryfile.Story == null)
                    return Size.Empty;

                return newstoryfile.Story.Size;

            }
        }

        /// <summary>
        /// Always reads null; assignments are ignored.
        /// </summary>
        public object Status
        {
            get { return null; }
            set {  }
        }


        public string OutputFolder
        {
            get;
            set;
        }


        List<IImportItem> IImportViewData.Items
        {
            get { return Items; }
        }

        public object UserData { get; set; }

        #endregion

        /// <summary>
        /// Returns the list built by Load when there is one. Otherwise it builds the list from
        /// newstoryfile's scenes, using display names and no thumbnails, which requires
        /// newstoryfile to be open.
        /// </summary>
        private List<IImportItem> Items {
            get
            {
                if (items != null)
                    return items;

                if (items == null)
                    items = new List<IImportItem>();

                foreach (var scene in newstoryfile.Project.Scenes)
                {
                    ImportViewItem sceneItem = new ImportViewItem(scene.DisplayName, scene.Guid, null);
                    sceneItem.Tag = scene;
                    foreach (var slide in scene.Slides)
                    {
                        ImportViewItem slideItem = new ImportViewItem(slide.DisplayName, slide.Guid, null);
                        slideItem.Tag = slide;
                        sceneItem.AddChild(slideItem);
                    }
                    items.Add(sceneItem);
                }

                return items;
            }
        }
        #region Import

        /// <summary>
        /// Sets Selected only on the top-level items of the list; children are not touched directly
        /// here.
        /// </summary>
        public void SelectAll()
        {
            foreach (var item in Items)
            {
                item.Selected = true;
            }
        }

        public void ClearAll()
        {
            foreach (var item in Items)
            {
                item.Selected = false;
            }
        }

        /// <summary>
        /// Order of work: open the source if Load did not, take its size for an empty project,
        /// regenerate source guids, then, inside one undo group, paste the selection and repoint
        /// draw slides and jump triggers. After that it remaps pasted slide guids, takes template
        /// player data and notifies. Returns success with the created slides, or the load result
        /// with no slides when the source could not be opened.
        /// </summary>
        public SLImportResult Import(ProjectFile projectfile, ImportContext context, IImportViewData slideInfo, IProgress progress, IScene? targetScene = null)
        {
            projectLoadProgressWeight = .5f;

            currentTaskProgressValue = 0;
            // Task total is the number of selected children across all items, so items must
            // already have been filled by Load.
            currentTaskMaxProgressValue = items.SelectMany(item => item.Children.Where(child => child.Selected)).Count();

            int stepCount = 0;

            // With a weight of 0.5 the overall total is twice the selection. For 10 selected
            // slides the total is 20: loading fills up to 10, and each pasted slide adds 1.
            overallMaxProgressValue = (int)(currentTaskMaxProgressValue / projectLoadProgressWeight);

            int estimatedStepCount = 0;

            using (projectfile.BeginImporting())
            {
                try
                {

                    // Filter for project progress events during the import. Upper-bound events
                    // only record the expected number of load steps, and output events are handed
                    // back untouched. Each message event counts one load step and is turned into a
                    // percentage event.
                    ProjectFile.ProgressFilter = (e) =>
                    {
                        ProgressSpecified p = e.Specified;
                        // These early cases return false with the event unchanged; only the final
                        // return carries true and a rebuilt event.
                        if (e.IsSpecified(ProgressSpecified.UpperBound))
                        {
                            estimatedStepCount = e.UpperBound;
                            return new Tuple<bool, ProgressEventArgs>(false, e);
                        }
                        if (e.Operation == ProgressOperation.Output)
                        {
                            return new Tuple<bool, ProgressEventArgs>(false, e);
                        }
                        if (e.IsSpecified(ProgressSpecified.Message))
                        {
                            //task switch
                            stepCount++;
                            // Load progress is capped at the loading share. With
                            // estimatedStepCount 40, overallMax 20 and stepCount 10, taskProgress
                            // is 0.25, and overallProgressValue becomes min(10, 0.25*0.5*20 = 2) =
                            // 2.
                            float taskProgress = (float)stepCount / (float)estimatedStepCount;
                            overallProgressValue = Math.Min((int)(overallMaxProgressValue * projectLoadProgressWeight),
                                (int)(taskProgress * projectLoadProgressWeight * overallMaxProgressValue));

                            // Clears the Message flag and sets Percentage, so the rebuilt event
                            // reports a number instead of text.
                            p ^= ProgressSpecified.Message;
                            p |= ProgressSpecified.Percentage;
                        }

                        //current overall progress percentage
                        int percentage = overallMaxProgressValue > 0 ? (int)(((float)overallProgressValue / (float)overallMaxProgressValue) * 100) : 0;

                        // The percentage computed just above covers the whole import and is 0 when
                        // no total is set; 2 of 20 gives 10.
                        return new Tuple<bool, ProgressEventArgs>(true, new ProgressEventArgs(e.Context, e.Operation, p, e.Message, e.UpperBound, percentage));
                    };

                    _ImportResult storyFileLoadResult = _ImportResult.failure;
                    if (this.newstoryfile == null)
                    {
                        this.newstoryfile = (StoryFile)ProjectFile.ProjectRules.CreateProjectFile();
                        newstoryfile.SuspendEvents();
                        storyFileLoadResult = LoadFromFileWithProgress(this.newstoryfile, progress);
                        // After loading, the bar jumps to the end of the loading share, half of
                        // the total, however many load steps were reported.
                        overallProgressValue = (int)(overallMaxProgressValue * projectLoadProgressWeight.GetValueOrDefault(1.0f));
                        IncrementAndReportOverallProgress();

                        // On a failed open the story is released and newstoryfile becomes null, so
                        // the branch below is skipped and the load result is returned.
                        if (storyFileLoadResult != _ImportResult.success)
                        {
                            DisposeNewStoryFile();
                        }
                    }

                    if (newstoryfile != null)
                    {
                        // A current project with no scenes counts as default. Only then is the
                        // slide size taken from the source, and for template files also the player
                        // data.
                        bool defaultProject = ProjectProvider.Current != null && ProjectProvider.Current.Scenes != null &&
                            ProjectProvider.Current.Scenes.Count == 0;


                        if (defaultProject)
                        {
                            if (slideInfo != null && projectfile.Project.Size != slideInfo.PresentationSize)
                            {
                                projectfile.Project.Size = slideInfo.PresentationSize;
                            }
                        }

                        // A template import is recognised solely by the file extension matching
                        // the default template extension, ignoring case.
                        bool isTemplateImport = String.Compare(Path.GetExtension(this.Filename), Properties.Resources.DefaultTemplateExt, StringComparison.CurrentCultureIgnoreCase) == 0;

                        // Everything until this group is disposed forms one undo step. The
                        // destination scene collection is added to it before any scene is created.
                        using (var batchContext = projectfile.Project.UndoManager.BeginUndoGrouping(Properties.Resources.ImportFromStory, null))
                        {
                            // The source is switched to the text rendering engine currently in use
                            // before its slides are serialised.
                            newstoryfile.Project.RenderingEngineType = Zaldaren.Text.Forms.Instances.TextRenderingEngine.EngineType;

                            progress.SetProgressType(ProgressType.ProgressBar);
                            IncrementAndReportTaskProgress(progress);
                            IncrementAndReportOverallProgress();

                            batchContext.Add(projectfile.Project.Scenes);


                            // Must run before any paste: it rewrites the source guids and the item
                            // guids that the import methods use to find the selected objects.
                            ProcessFromStory(projectfile, newstoryfile);

                            using (new BatchOperation("ImportSL", projectfile.Project, true, nameof(Import)))
                            {
                                if (context.KeepSourceScenes)
                                {
                                    // With KeepSourceScenes, selected bank slides go into newly
                                    // created banks first, which also fills questionBankGuids for
                                    // FixDrawSlides.
                                    ImportQuestionBankSlides(projectfile, progress);
                                }

                                // Runs after ProcessFromStory, so the recorded targets already
                                // carry the regenerated guids that pasted slides are matched
                                // against. It also empties both guid lists.
                                SaveJumpToOtherSceneTriggers(newstoryfile);
                                if (context.KeepSourceScenes)
                                {
                                    ImportSelectedSameAsSource(projectfile, progress);
                                }
                                else
                                {
                                    // Without KeepSourceScenes the selection is merged into the
                                    // target scene, and the selected bank slides then follow into
                                    // the scene left current by that paste.
                                    ImportSelectedToCurrentScene(projectfile, progress, targetScene);
                                    ImportSelectedQuestionBankSlides(projectfile, progress);
                                }

                                //fix the draw items slides that are using the question banks in the actual storyfile so they represent the question banks to the draws
                                //get the pulled in draw slides and repoint to new question banks
                                FixDrawSlides(projectfile);

                                //fix the jump to slides triggers to reference the new slides and scenes
                                FixJumpToOtherSceneTriggers(projectfile);
                            }
                            progress.UpdateProgress(100);
                        }

                        // Each pasted slide's old guid is replaced by its copy's guid in every
                        // destination scene, including scenes that existed before the import.
                        foreach (IScene scene in projectfile.Project.Scenes)
                        {
                            foreach (OldNewGuid guid in Guids)
                            {
                                scene.UpdateGuids(new GuidChangedEventArgs(guid.OldGuid, guid.NewGuid));
                            }
                        }

                        //Replace the default player properties with the template ones
                        if (isTemplateImport && projectfile.IsNew && defaultProject)
                        {
                            // Player settings come from the template only when a template file is
                            // imported into a new project that had no scenes. The clone is
                            // re-parented, titled after the destination file name and made the
                            // current player.
                            var playerData = newstoryfile.Project.PlayerData.Clone();
                            projectfile.Project.PlayerData = playerData;
                            playerData.Project = projectfile.Project;
                            projectfile.Project.PlayerData.SetTitle(Path.GetFileNameWithoutExtension(projectfile.FileName));
                            projectfile.Project.PlayersFactory.CurrentPlayer = playerData;
                        }

                        PerformImportComplete(createdslides);

                        // PasteSlidesToScene sets CurrentScene on every paste, so this is the last
                        // scene pasted into, or the previously current scene when nothing was
                        // pasted.
                        context.ImportedScene = Zaldaren.Design.ProjectProvider.CurrentScene;
                        if (context.ImportedScene != null)
                        {
                            ProjectFile.Current.NotifyScenesPasted(new IScene[] { context.ImportedScene });
                        }

                        DispatchAiAltTextSuggestions();

                        return new SLImportResult(_ImportResult.success, createdslides);
                    }
                    return new SLImportResult(storyFileLoadResult, null);
                }
                finally
                {
                    // Whether the import succeeded, failed or threw, the weight is cleared so
                    // StoryFile_Progress reports unscaled values again, and the filter is removed.
                    this.projectLoadProgressWeight = null; //reset so that underlying progress is raw
                    ProjectFile.ProgressFilter = null;
                    ProjectFile.NotifyProgress(true, null);
                }
            }
        }

        /// <summary>
        /// Opens Filename into the given project and forwards its progress. Cancel and
        /// LocalizationPlg both map to missingfeatures, and any other non-success maps to failure.
        /// The finally block resets the bar to 0, restores the importing status text, detaches the
        /// handler and clears progressReporter, so the bar restarts for the paste phase.
        /// </summary>
        private _ImportResult LoadFromFileWithProgress(IProjectFile storyFile, IProgress progress)
        {
            ProjectFile.Progress += (StoryFile_Progress);

            progress.SetStatusMessage(Properties.Resources.ImportingStoryLineOpeningFile);

            try
            {
                progressReporter = progress;
                OpenResult openResult = storyFile.LoadFromFile(Filename, true, false);
                if (openResult == OpenResult.Cancel || openResult == OpenResult.LocalizationPlg)
                    return _ImportResult.missingfeatures;

                if (openResult != OpenResult.Success)
                    return _ImportResult.failure;
            }
            finally
            {
                progress.UpdateProgress(0);
                progress.SetStatusMessage(Properties.Resources.ImportingStoryLine);
                ProjectFile.Progress -= (StoryFile_Progress);
                this.progressReporter = null;
            }

            return _ImportResult.success;
        }


        /// <summary>
        /// Gives each created slide that implements IImportComplete a callback with this instance.
        /// </summary>
        private void PerformImportComplete(List<ISlideBase> slides)
        {
            if (createdslides != null)
            {
                foreach (var slide in slides)
                {
                    if (slide is IImportComplete impc)
                        impc.OnImportComplete(this);
                }
            }
        }

        /// <summary>
        /// Collects the distinct non-null assets of all shapes on the created slides and sends one
        /// message listing them; nothing is sent when there are none.
        /// </summary>
        private void DispatchAiAltTextSuggestions()
        {
            var assets = createdslides
                .SelectMany(slide => slide.Shapes)
                .Select(shape => shape == null ? null : shape.Asset)
                .Where(asset => asset != null)
                .Distinct()
                .ToList();

            if (assets.Count == 0)
            {
                return;
            }

            Zaldaren.ApplicationDispatcher.Messages.Dispatch(new AssetsRequiringAltTextAdded(assets, nameof(ImportStoryLineProject), true));
        }


        /// <summary>
        /// Applies the jump-target pairs to every scene of the destination story, so triggers aimed
        /// at imported slides or scenes move to the copies. Pairs whose target was never pasted
        /// still hold Guid.Empty as the new value and are passed on that way.
        /// </summary>
        private void FixJumpToOtherSceneTriggers(ProjectFile projectfile)
        {
            if (!(projectfile.Project is Story))
                return;

            foreach (var scene in ((Story)projectfile.Project).Scenes)
            {
                foreach (OldNewGuid guid in jumpToOtherSceneGuids)
                {
                    scene.UpdateGuids(new GuidChangedEventArgs(guid.OldGuid, guid.NewGuid));
                }
            }
        }

        /// <summary>
        /// Updates every entry with the given old guid, not only the first, because the same target
        /// is recorded once for each trigger that jumps to it.
        /// </summary>
        private void UpdateGuid(Guid oldguid, Guid newguid)
        {
            foreach (OldNewGuid oldguidguid in jumpToOtherSceneGuids)
            {
                if (oldguidguid.OldGuid == oldguid)
                    oldguidguid.SetNewGuid(newguid);
            }
        }

        /// <summary>
        /// The argument is the source file. Clears both guid lists, then records an entry with an
        /// empty new guid for every specific jump to a slide or scene, and for every next or
        /// previous button jump-to-slide. It does this on slides, their shapes, their subslides and
        /// the subslides' shapes. PasteSlidesToScene and ImportSelectedToNewScene fill in the new
        /// guids later.
        /// </summary>
        private void SaveJumpToOtherSceneTriggers(ProjectFile projectfile)
        {
            Story? story = projectfile.Project as Story;

            jumpToOtherSceneGuids.Clear();
            Guids.Clear();

            if (story == null)
                return;

            foreach (var scene in  story.Scenes)
            {
                foreach (ISlide slide in scene.Slides)
                {
                    CheckTriggers(slide.Triggers);
                    foreach (IShape shape in slide.Shapes)
                    {
                        CheckTriggers(shape.Triggers);
                    }
                    foreach (ISubSlide subslide in slide.SubSlides)
                    {
                        CheckTriggers(subslide.Triggers);
                        foreach (IShape shape in subslide.Shapes)
                        {
                            CheckTriggers(shape.Triggers);
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Text-entry variables in the source are renumbered to continue after the highest number
        /// in either project. With destination TextEntry1 to TextEntry3 and source TextEntry1 and
        /// TextEntry5, idx starts at 6. Because source variables are renamed in place, the call for
        /// the next slide starts above the numbers already used.
        /// </summary>
        private void ProcessTextEntries(ProjectFile destprojectfile, ProjectFile sourceprojectfile, ElbeLia.Slides.IStorylineSlideBase slide)
        {
            //the source project will have textentry1
            //destination projects will have textentry1 - textentryN
            int lasttextenty1 = LastTextEntryVarId(destprojectfile);
            int lasttextenty2 = LastTextEntryVarId(sourceprojectfile);
            int idx = Math.Max(lasttextenty1, lasttextenty2) + 1;


            //we have to find all variables for each shape as we cannot reference variableGuids of textentries that are in the source file
            //they must point to the destination file
            ProcessShapesOnSlide(sourceprojectfile, slide, ref idx);
            foreach (var subslide in slide.SubSlides)
            {
                ProcessShapesOnSlide(sourceprojectfile, subslide, ref idx);
            }
        }

        /// <summary>
        /// Handles each text-entry shape whose variable is found in the source and carries the
        /// TextEntry prefix. It renames the variable to TextEntry plus idx, notifies with the old
        /// name, gives it a fresh guid, records the pair, tells the shape about the change, then
        /// advances idx. Variables that are not found or have other names are left alone.
        /// </summary>
        private void ProcessShapesOnSlide(ProjectFile sourceprojectfile, ISlideBase slide, ref int idx)
        {
            if (slide == null)
                return;

            foreach (var shape in slide.Shapes)
            {
                if (shape is ITextEntryBase textentry)
                {
                    if (textentry.VariableGuid != Guid.Empty)
                    {
                        IVariable variable = sourceprojectfile.Variables.Find(textentry.VariableGuid);
                        if (variable != null)
                        {
                            if (variable.Name.StartsWith("TextEntry", StringComparison.Ordinal))
                            {
                                string name = variable.Name;
                                variable.Name = "TextEntry" + idx;
                                var oldguid = variable.Guid;
                                sourceprojectfile.Project.Variables.NotifyVariableRenamed(variable, name);
                                variable.Guid = Guid.NewGuid();
                                jumpToOtherSceneGuids.Add(new OldNewGuid(oldguid, variable.Guid));
                                textentry.SetCreatedVarGuid(oldguid, variable.Guid);
                                idx++;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gives every scene and slide in the source story a new guid and records each pair in
        /// jumpToOtherSceneGuids, next to the variable pairs from ProcessTextEntries. Then it
        /// applies all pairs to the source scenes and to the import items. Both guid lists are
        /// emptied first.
        /// </summary>
        private void ProcessFromStory(ProjectFile destprojectfile, ProjectFile sourceprojectfile)
        {
            Story? story = sourceprojectfile.Project as Story;

            jumpToOtherSceneGuids.Clear();
            Guids.Clear();

            if (story == null)
                return;

            //handle the question banks as we need to save a list of new guids vs old guids for 
            //draw slides that point to these and jumptos that point to 
            // slides too
            story.SetAsNewInstance(true);
            foreach (IScene scene in story.Scenes)
            {
                Guid newguid = Guid.NewGuid();
                jumpToOtherSceneGuids.Add(new OldNewGuid(scene.Guid, newguid));
                scene.Guid = newguid;

                foreach (var slide in scene.Slides)
                {
                    newguid = Guid.NewGuid();
                    jumpToOtherSceneGuids.Add(new OldNewGuid(slide.Guid, newguid));
                    // Keeps the source quiz manager's references in step with the slide's new
                    // guid.
                    story.QuizManager.UpdateGuids(slide.Guid, newguid);

                    // The unique key is read before the guid changes, so tab order keys built from
                    // the old key can still be found and rewritten.
                    string oldSlideKey = slide.UniqueKey;
                    slide.Guid = newguid;
                    RenameTabOrderKeysForImport(oldSlideKey, slide);  

                    ProcessTextEntries(destprojectfile, sourceprojectfile, slide as ElbeLia.Slides.IStorylineSlideBase);
                }
            }

            // Applied only after all guids are assigned, so a reference to a later scene or slide
            // is updated too.
            foreach (var scene in story.Scenes)
            {
                foreach (OldNewGuid guid in jumpToOtherSceneGuids)
                {
                    scene.UpdateGuids(new GuidChangedEventArgs(guid.OldGuid, guid.NewGuid));
                }
            }


            // Item guids must follow the regeneration, because the import methods find source
            // scenes and slides by item guid; only items and their direct children are walked.
            foreach (var item in items)
            {
                UpdateViewerGuids(item);
                foreach (var child in item.Children)
                {
                    UpdateViewerGuids(child);
                }
            }

        }

        /// <summary>
        /// Renames are collected first and applied afterwards, so the key collection is not changed
        /// while it is being enumerated. Keys that come out unchanged are skipped.
        /// </summary>
        private void RenameTabOrderKeysForImport(string oldSlideKey, ISlideBase slide)
        {
            List<Tuple<string, string>> keyRenames = new List<Tuple<string, string>>();
            foreach (string oldKey in slide.TabOrderForShapes.Keys)
            {
                string newKey = TabOrderShapeKeyBuilder.ReplaceTopLevelParentKey(oldKey, oldSlideKey, slide as ITabOrderedObjectContainer);
                if (newKey != oldKey)
                {
                    keyRenames.Add(new Tuple<string, string>(oldKey, newKey));
                }
            }

            foreach (var rename in keyRenames)
            {
                slide.TabOrderForShapes.RenameKey(rename.Item1, rename.Item2);
            }
        }

        /// <summary>
        /// Returns the highest N among variables named TextEntryN, or 0 when there are none.
        /// TextEntry12 gives 12, while TextEntry alone or TextEntryA do not parse and are ignored.
        /// Replace removes every occurrence of the prefix, not just the leading one.
        /// </summary>
        private int LastTextEntryVarId(ProjectFile destprojectfile)
        {
            int idx = 0;
            foreach (IVariable variable in destprojectfile.Variables)
            {
                if (variable.Name.StartsWith("TextEntry", StringComparison.Ordinal))
                {
                    if (int.TryParse(variable.Name.Replace("TextEntry", ""), out int id))
                    {
                        idx = Math.Max(id, idx);
                    }
                }
            }
            return idx;
        }

        /// <summary>
        /// Gives the item the new guid of the first pair whose old guid matches; items without a
        /// match keep their guid.
        /// </summary>
        private void UpdateViewerGuids(IImportItem importItem)
        {
            foreach (OldNewGuid guid in jumpToOtherSceneGuids)
            {
                if (guid.OldGuid == importItem.Guid)
                {
                    importItem.Guid = guid.NewGuid;
                    break;
                }
            }
        }

        private void CheckTriggers(ITriggerCollection triggers)
        {
            foreach (ITriggerBase trigger in triggers)
            {
                if (trigger.Data.Action == Zaldaren.Design.Triggers.Action.jumpToSlide && trigger.Data.ActionSubType == ActionSubType.Specific)
                {
                    jumpToOtherSceneGuids.Add(new OldNewGuid(trigger.Data.JumpToSlideGuid, Guid.Empty));
                    continue;
                }
                if (trigger.Data.Action == Zaldaren.Design.Triggers.Action.jumpToScene && trigger.Data.ActionSubType == ActionSubType.Specific)
                {
                    jumpToOtherSceneGuids.Add(new OldNewGuid(trigger.Data.JumpToSceneGuid, Guid.Empty));
                    continue;
                }
                if (trigger.Data.Action == Zaldaren.Design.Triggers.Action.jumpToSlide && trigger.Data.FrameActionGuid == TriggerCollection.nextbuttonTriggerGuid)
                {
                    jumpToOtherSceneGuids.Add(new OldNewGuid(trigger.Data.JumpToSlideGuid, Guid.Empty));
                    continue;
                }
                if (trigger.Data.Action == Zaldaren.Design.Triggers.Action.jumpToSlide && trigger.Data.FrameActionGuid == TriggerCollection.PrevButtonTriggerGuid)
                {
                    jumpToOtherSceneGuids.Add(new OldNewGuid(trigger.Data.JumpToSlideGuid, Guid.Empty));
                    continue;
                }

            }
        }

        /// <summary>
        /// Returns the first bank pair whose old guid matches, or null.
        /// </summary>
        private OldNewGuid? FindQbSlideBankId(Guid guid)
        {
            foreach (OldNewGuid idbank in questionBankGuids)
            {
                if (idbank.OldGuid == guid)
                {
                    return idbank;
                }
            }
            return null;
        }

        private bool FindQbSlideBank(IQuestionBankScenes qbScenes, Guid guid)
        {
            foreach (IScene scene in qbScenes)
            {
                if (scene.Guid == guid)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Repoints every draw-from-bank slide in the destination, including slides that were there
        /// before. A bank copied in this import gives its new guid, and a bank already present in
        /// the destination is kept. Any other reference falls back to the destination's first bank,
        /// or to Guid.Empty when there is none.
        /// </summary>
        private void FixDrawSlides(ProjectFile projectfile)
        {
            if (!(projectfile.Project is Story story))
                return;

            foreach (var scene in story.Scenes)
            {
                foreach (ISlide slide in scene.Slides)
                {
                    if (slide is IQuestionBankSlide qbslide)
                    {
                        var newQbidBank = FindQbSlideBankId(qbslide.QuestionBankID);

                        //we found the question bank, use it
                        if (newQbidBank != null)
                        {
                            qbslide.QuestionBankID = newQbidBank.NewGuid;
                        }
                        else if (!FindQbSlideBank(story.QuizManager.QuestionBanks, qbslide.QuestionBankID))
                        {
                            //we didn't find the question bank locally, so reset it to the first in the list
                            var searchIdx = story.QuizManager.QuestionBanks.AsReadOnly();
                            qbslide.QuestionBankID = searchIdx.Count > 0 ? searchIdx[0].Guid : Guid.Empty;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// With KeepSourceScenes, each source question bank with selected slides is copied into a
        /// new destination bank, and its guid pair is recorded. questionBankGuids is emptied first,
        /// even when the destination is not a Story.
        /// </summary>
        private void ImportQuestionBankSlides(ProjectFile projectfile, IProgress progress)
        {
            questionBankGuids.Clear();

            if (projectfile == null)
                return;

            if (!(projectfile.Project is Story story))
                return;

            foreach (var item in items)
            {
                //only applies to question banks
                var chosenScene = FindSceneByGuid(this.newstoryfile.Project, item.Guid);
                if (chosenScene != null && chosenScene is IQuestionBankScene && item.SelectedChildrenCount > 0)
                {
                    //gather the source slides to paste
                    List<ISlide> sourceSlides = new List<ISlide>();
                    foreach (IImportItem child in item.Children)
                    {
                        if (child.Selected)
                        {
                            var chosenSlide = FindSlideByGuid(this.newstoryfile.Project, child.Guid);
                            if (chosenSlide != null)
                            {
                                sourceSlides.Add(chosenSlide);
                            }
                        }
                    }

                    //create a new scene for the slides
                    if (sourceSlides.Count > 0)
                    {
                        string sceneName = item.Name;

                        //create a unique name of the question bank
                        var newqbscene = exSceneFactory.CreateQuestionBankScene(null);
                        int i = 1;
                        // A taken name has every signed digit run stripped and a counter appended.
                        // For a taken "Bank 2" the loop tries "Bank 1"; if that is taken it tries
                        // "Bank 2" again, and then "Bank 3".
                        while (story.QuizManager.QuestionBanks.IsBankNameUsed(sceneName))
                        {
                            System.Text.RegularExpressions.Regex reg_exp = new System.Text.RegularExpressions.Regex("([-+]?\\d+)", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Singleline);
                            sceneName = reg_exp.Replace(sceneName, "");
                            sceneName += i;
                            i++;
                        }

                        newqbscene.Name = sceneName;
                        story.QuizManager.QuestionBanks.Add(newqbscene);

                        // The source bank is identified through the scene of the first selected
                        // slide.
                        questionBankGuids.Add(new OldNewGuid(sourceSlides[0].Scene.Guid, newqbscene.Guid));

                        PasteSlidesToScene(projectfile, sourceSlides.ToArray(), newqbscene, progress);
                    }
                }
            }
        }

        /// <summary>
        /// Without KeepSourceScenes, selected bank slides are pasted into the current scene, which
        /// an earlier paste in this import will already have set to its target.
        /// </summary>
        private void ImportSelectedQuestionBankSlides(ProjectFile projectfile, IProgress progress)
        {
            if (projectfile == null)
                return;

            if (!(projectfile.Project is Story))
                return;

            foreach (var item in items)
            {
                //only applies to question banks
                var chosenScene = FindSceneByGuid(this.newstoryfile.Project, item.Guid);
                if (chosenScene != null && chosenScene is IQuestionBankScene && item.SelectedChildrenCount > 0)
                {
                    //gather the source slides to paste
                    List<ISlide> sourceSlides = new List<ISlide>();
                    foreach (IImportItem child in item.Children)
                    {
                        if (child.Selected)
                        {
                            var chosenSlide = FindSlideByGuid(this.newstoryfile.Project, child.Guid);
                            if (chosenSlide != null)
                            {
                                sourceSlides.Add(chosenSlide);
                            }
                        }
                    }

                    //paste the slides into the current scene
                    if (sourceSlides.Count > 0)
                    {
                        PasteSlidesToScene(projectfile, sourceSlides.ToArray(), ProjectProvider.CurrentScene, progress);
                    }
                }
            }
        }

        /// <summary>
        /// For each non-bank source scene with a selection, creates a destination scene with the
        /// same name. A fully selected scene is copied whole through ImportSelectedToNewScene; a
        /// partial selection gets only its selected slides. Only the whole-scene path records the
        /// scene's new guid for jump triggers.
        /// </summary>
        private void ImportSelectedSameAsSource(ProjectFile projectfile, IProgress progress)
        {
            List<ISlide> sourceSlides = new List<ISlide>();
            foreach (IImportItem item in items)
            {
                var chosenScene = FindSceneByGuid(this.newstoryfile.Project, item.Guid);
                if (chosenScene != null && !(chosenScene is IQuestionBankScene))
                {
                    //import the entire scene or individual slides into a new scene on their own
                    if (item.AllChildrenSelected)
                    {
                        if (item.SelectedChildrenCount > 0 || item.Selected)
                        {
                            ImportSelectedToNewScene(projectfile, item.Name, item, progress);
                        }
                    }
                    //import individual slides into a new scene on their own
                    else if (item.SelectedChildrenCount > 0)
                    {
                        sourceSlides.Clear();
                        foreach (IImportItem child in item.Children)
                        {
                            if (child.Selected)
                            {
                                var chosenSlide = FindSlideByGuid(this.newstoryfile.Project, child.Guid);
                                if (chosenSlide != null)
                                {
                                    sourceSlides.Add(chosenSlide);
                                }
                            }
                        }

                        if (sourceSlides.Count > 0)
                        {
                            IScene newscene = projectfile.Project.Scenes.New();
                            newscene.Name = item.Name;
                            PasteSlidesToScene(projectfile, sourceSlides.ToArray(), newscene, progress);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Records the pair of source scene guid and new scene guid before pasting, so
        /// jump-to-scene triggers aimed at the source scene can be repointed.
        /// </summary>
        private void ImportSelectedToNewScene(ProjectFile projectfile, string scenename, IImportItem? parentitem, IProgress progress)
        {
            IScene newscene = projectfile.Project.Scenes.New();

            newscene.Name = scenename;

            if (parentitem != null)
                UpdateGuid(parentitem.Guid, newscene.Guid);

            ImportToScene(projectfile, newscene, parentitem, progress);
        }

        /// <summary>
        /// With a parent item, only that item's selection is gathered; with null, every non-bank
        /// item contributes, so the whole selection lands in one scene. A fully selected scene
        /// contributes all its source slides; otherwise only selected children that are found in
        /// the source contribute.
        /// </summary>
        private void ImportToScene(ProjectFile projectfile, IScene newscene, IImportItem? importParentItem, IProgress progress)
        {
            List<ISlide> sourceSlides = new List<ISlide>();
            foreach (IImportItem item in items)
            {
                if ((importParentItem == null) || (importParentItem == item))
                {
                    var chosenScene = FindSceneByGuid(this.newstoryfile.Project, item.Guid);
                    if (chosenScene != null && !(chosenScene is IQuestionBankScene))
                    {
                        //import the entire scene
                        if (item.AllChildrenSelected)
                        {
                            if (item.SelectedChildrenCount > 0 || item.Selected)
                            {
                                sourceSlides.AddRange(chosenScene.Slides);
                            }
                        }
                        //individual slides
                        else
                        {
                            foreach (IImportItem child in item.Children)
                            {
                                if (child.Selected)
                                {
                                    var chosenSlide = FindSlideByGuid(this.newstoryfile.Project, child.Guid);
                                    if (chosenSlide != null)
                                    {
                                        sourceSlides.Add(chosenSlide);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Results slides cannot go into a question bank: they are dropped and the user is
            // warned once.
            if (newscene is IQuestionBankScene)
            {
                if (sourceSlides.RemoveAll(s =>
                (s is IStorylineSlideBase slide) && (slide.GetInteraction() is IResultsInteractionShape)) > 0)
                {
                    // Warn about removing results slides.
                    MessageBoxEx.ShowWarning(Properties.Resources.ResultSlidesCannotBeImportedToQuestionBanks);
                }
            }

            //paste to scene
            if (sourceSlides.Count > 0)
            {
                PasteSlidesToScene(projectfile, sourceSlides.ToArray(), newscene, progress);
            }
        }

        /// <summary>
        /// Target order: the explicit scene, then the current scene; when neither exists, it falls
        /// back to recreating the source scenes.
        /// </summary>
        private void ImportSelectedToCurrentScene(ProjectFile projectfile, IProgress progress, IScene? scene = null)
        {
            if (scene == null)
            {
                scene = ProjectProvider.CurrentScene;
            }

            if (scene != null)
            {
                ImportToScene(projectfile, scene, null, progress);
            }
            else
            {
                ImportSelectedSameAsSource(projectfile, progress);
            }
        }

        /// <summary>
        /// Pastes by serialising the slides to XML clipboard data inside a DataObject and pasting
        /// at the end of the scene with formatting kept. All slides are serialised with the first
        /// slide's project.
        /// </summary>
        public void PasteSlidesToScene(IProjectFile projectfile, ISlide[] slides, IScene scene, IProgress progress)
        {
            if (slides == null || slides.Length == 0)
                return;

            // Makes the target current; later steps and callers read CurrentScene.
            ProjectProvider.CurrentScene = scene;

            TabOrderSlideCopier tabOrderSlideCopier = new TabOrderSlideCopier();

            // add an event handler to handle slides as soon as they're created
            SlideUpdateTracker slideUpdateTracker = new SlideUpdateTracker(slides, () =>
                {
                    this.IncrementAndReportTaskProgress(progress);
                    this.IncrementAndReportOverallProgress();
                });
            // The tracker advances both progress counters for each inserted slide and collects the
            // old and new slide pairs used after the paste.
            scene.Slides.Inserted += slideUpdateTracker.SlideAdded;

            try
            {
                // Counted before pasting, so the new slides are the tail. A scene with 4 slides
                // that receives 3 gives GetRange(4, 3).
                int slideCount = scene.Slides.Count;

                using (SlideClipboardData slideClipboardData = new SlideClipboardData(slides[0].Project, slides, this.CreateNewVariables))
                {
                    IDataObject dataObject = new DataObject();
                    dataObject.SetData(SlideClipboardData.XmlDataFormat.Name, false, slideClipboardData.GenerateXmlData());

                    // When the paste reports failure, the finally block still detaches the
                    // handler, but the method returns before remapping guids or disposing source
                    // slides.
                    if (!scene.Slides.Paste(dataObject, scene.Slides.Count, Zaldaren.Model.PasteFormatting.Maintain, true))
                        return;


                    createdslides.AddRange(scene.Slides.ToList().GetRange(slideCount, scene.Slides.Count-slideCount));
                    // Update scene naming on results interactions
                    foreach (var interaction in slides.OfType<IStorylineSlideBase>().Select(slide => slide.GetInteraction()).OfType<ElbeLia.Shapes.Interactions.IResultsInteraction>())
                    {
                        // Results interactions have their quiz property paths recalculated against
                        // the destination project.
                        interaction.GetQuiz()?.UpdatePropertyPaths(scene.Scenes.Project);
                    }

                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Detached in every case, so later inserts into this scene do not advance
                // progress.
                scene.Slides.Inserted -= slideUpdateTracker.SlideAdded;
            }

            // For each pair, fills in the jump-target entry, copies the layout tab order to the
            // copy, updates references in the target scene and records the pair for the later pass
            // over all scenes.
            foreach ((var oldItem, var newItem) in slideUpdateTracker.updatedSlides)
            {
                var guids = new OldNewGuid(oldItem.Guid, newItem.Guid);

                UpdateGuid(guids.OldGuid, guids.NewGuid);

                tabOrderSlideCopier.CopyLayoutTabOrder(oldItem, newItem);

                scene.UpdateGuids(new GuidChangedEventArgs(guids.OldGuid, guids.NewGuid));

                Guids.Add(guids);
            }
            

            // Source slides are disposed only when the instance was created with
            // deleteSlidesAfterUse, and this also happens after a caught exception.
            if (DeleteSlidesAfterUse)
            {
                foreach (var slide in slides)
                {
                    slide.Dispose();
                }
            }

        }


        #endregion

        #region Helpers
        /// <summary>
        /// Returns the first scene with the guid from GetAllScenes, or null when the project or its
        /// scene list is null.
        /// </summary>
        private IScene? FindSceneByGuid(IProject project, System.Guid guid)
        {
            if (project == null || project.Scenes == null) //this is a templates not loaded instance
                return null;
            foreach(IScene scene in project.GetAllScenes())
            {
                if (scene.Guid == guid)
                    return scene;
            }
            return null;
        }

        /// <summary>
        /// Returns the first slide with the guid from any scene in GetAllScenes, or null when the
        /// project or its scene list is null.
        /// </summary>
        private ISlide? FindSlideByGuid(IProject project, System.Guid guid)
        {
            if (project == null || project.Scenes == null) //this is a templates not loaded instance
                return null;
            foreach (IScene scene in project.GetAllScenes())
            {
                foreach (ISlide slide in scene.Slides)
                {
                    if (slide.Guid == guid)
                        return slide;
                }
            }
            return null;
        }

        /// <summary>
        /// Percentage of the current task; 3 of 12 steps gives 25. Nothing is reported when
        /// progress is null.
        /// </summary>
        private void IncrementAndReportTaskProgress(IProgress? progress)
        {
            currentTaskProgressValue++;
            int percentage = (int)(((float)currentTaskProgressValue / (float)currentTaskMaxProgressValue) * 100);
            if (progress != null)
                progress.UpdateProgress(percentage);
        }

        /// <summary>
        /// Reported through ProjectFile.NotifyProgress rather than through IProgress; 15 of 20
        /// gives 75.
        /// </summary>
        private void IncrementAndReportOverallProgress()
        {
            overallProgressValue++;
            int percentage = (int)(((float)overallProgressValue / (float)overallMaxProgressValue) * 100);
            ProjectFile.NotifyProgress(percentage);
        }

        /// <summary>
        /// Forwards file-load progress while a reporter is set and not cancelled, divided by the
        /// weight. With 0.5 a value of 40 is reported as 80; without a weight it passes unchanged.
        /// </summary>
        private void StoryFile_Progress(object sender, ProgressEventArgs e)
        {
            if (progressReporter != null && !progressReporter.Cancelled)
            {
                //scale this progress
                progressReporter.UpdateProgress((int)(e.Current / projectLoadProgressWeight.GetValueOrDefault(1.0f)));
            }
        }

        #endregion

    }
}
