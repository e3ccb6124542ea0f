/*
 * Holds the design-time state of an open project: scenes, assets, variables, theme, player data
 * and many stored settings, plus the current scene and the shape container being edited. Assigning
 * a shape container keeps the main form's slide tabs and slide view in step with it, then updates
 * the current scene and announces the active slide. Asset replacement and usage counting are
 * passed down to every scene, the player data, the default theme and the background audio.
 * Thumbnails come from an override image asset when one is set, otherwise from a rendered slide. A
 * static constructor builds a shared player cache on a thread-pool thread and signals CacheReady
 * when it is done.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Diagnostics;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Runtime.Versioning;
using System.Threading;
using System.Windows.Forms;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Collections;
using Zaldaren.Collections.Generic;
using Zaldaren.Configuration;
using Zaldaren.Design.Ai;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Globalization;
using Zaldaren.Design.Localization.Internal;
using Zaldaren.Design.Localization.Properties;
using Zaldaren.Localization;
using Zaldaren.Model;
using Zaldaren.Player;
using Zaldaren.Progress;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Text;
using Zaldaren.Timeline.Events;
using Zaldaren.Translation;
using Zaldaren.Threading;
using System.Media;
using Serilog;
using Zaldaren.AxInterop.ShockwaveFlashObjects;
using Zaldaren.Design.BackgroundAudio;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Controls;
using Zaldaren.Design.Localization;
using Zaldaren.Design.TextToSpeech;
using Zaldaren.Design.UI;
using Zaldaren.Timeline;
using Zaldaren.Windows.Forms.Publishing;
using Zaldaren.Windows.Forms.Spelling;
using ISpellCheckerRules = Zaldaren.Windows.Forms.Spelling.ISpellCheckerRules;
using IDocument = Zaldaren.Windows.Forms.Spelling.IDocument;
using IClipboard = Zaldaren.Model.IClipboard;
using Zaldaren.IO;
using Autofac;
namespace Zaldaren.Design
{
    public abstract partial class Project : DisposableBase, IProject, IProjectBase, Zaldaren.Model.INamedIdentifiable, Zaldaren.Model.IIdentifiable, IAssetUser, Zaldaren.Model.IAssetConsumer, IDisposable, IPlayerDataProvider, Zaldaren.Model.IUndoRedo, Zaldaren.Undo.IUndoManagerActivity, ISpellCheckerRules, IDocument, IEnumerable, IPlayerContentProvider, IClipboard, IBranchList, Zaldaren.Player.IPlayerContent, IPlayerContentMeta, IPlayerSearchProvider, ITranslationItemsProvider, Zaldaren.Design.Publish.Player.IPlayerProject, Zaldaren.Design.Publish.IQuizData, IProjectMetadata, ITranslationNode, Zaldaren.ProjectVisitor.IProjectNode, ITranslationMediaItemsProvider, System.Runtime.Serialization.ISerializable, System.Runtime.Serialization.IDeserializationCallback, IPlayerScoring, IPlayerTimer, IPlayerQuiz, IResizeableProvider, IPlayerOutline, IPlayerLayoutProvider, IAssetConsumerSlide, IIssueProvider, IProjectLifeTime, ITriggerBranching, IGlobalizationProjectSettings
    {
        /// <summary>
        /// Each object is a key into the Events handler list, as TimelineTimeChanged does with
        /// EventTimelineTimeChanged. The keys are told apart by object identity, not by value, so
        /// each event needs its own instance.
        /// </summary>
        private static readonly object EventFrameChanged = new object();
        private static readonly object EventDirtyPreview = new object();
        private static readonly object EventClipboardChanged = new object();
        private static readonly object EventUndoRedoChanged = new object();
        private static readonly object EventProjectSizeChanged = new object();
        private static readonly object EventSaving = new object();
        private static readonly object EventSaved = new object();
        private static readonly object EventTimelineTimeChanged = new object();
        private static readonly object EventTitleChanged = new object();
        /// <summary>
        /// Descriptors for values kept in the props PropertyStore, each identified by the number
        /// passed first. Several share a display name (12 and 13 are both "Time Limit", 9 and 10
        /// both "Snap Objects", 25 and 28 both "Thumbnail"), so only the number tells them apart.
        /// The numbers in this list skip 6, 20 and 56 to 58.
        /// </summary>
        private static readonly PropertyStore.Descriptor PropQuizTracking = PropertyStore.CreateDescriptor(0, "Quiz Tracking");
        private static readonly PropertyStore.Descriptor PropQuizPassPercent = PropertyStore.CreateDescriptor(1, "Passing Score");
        private static readonly PropertyStore.Descriptor PropQuizTimeLimit = PropertyStore.CreateDescriptor(12, "Time Limit");
        private static readonly PropertyStore.Descriptor PropQuizHasTimeLimit = PropertyStore.CreateDescriptor(13, "Time Limit");
        private static readonly PropertyStore.Descriptor PropShowGrid = PropertyStore.CreateDescriptor(2, "Show Grid");
        private static readonly PropertyStore.Descriptor PropPublishSettings = PropertyStore.CreateDescriptor(3, "Publish Settings");
        private static readonly PropertyStore.Descriptor PropAudioSettings = PropertyStore.CreateDescriptor(4, "Audio Settings");
        private static readonly PropertyStore.Descriptor PropTitle = PropertyStore.CreateDescriptor(5, "Title");
        private static readonly PropertyStore.Descriptor PropShowGuides = PropertyStore.CreateDescriptor(7, "Show Guides");
        private static readonly PropertyStore.Descriptor PropGridSpacing = PropertyStore.CreateDescriptor(8, "Grid Spacing");
        private static readonly PropertyStore.Descriptor PropSnapObjectsToGrid = PropertyStore.CreateDescriptor(9, "Snap Objects");
        private static readonly PropertyStore.Descriptor PropSnapObjectsToObjects = PropertyStore.CreateDescriptor(10, "Snap Objects");
        private static readonly PropertyStore.Descriptor PropDescription = PropertyStore.CreateDescriptor(11, "Description");
        private static readonly PropertyStore.Descriptor PropPromptFontName = PropertyStore.CreateDescriptor(14, "Prompt Font");
        private static readonly PropertyStore.Descriptor PropSize = PropertyStore.CreateDescriptor(15, "Size");
        private static readonly PropertyStore.Descriptor PropShowSmartGuides = PropertyStore.CreateDescriptor(16, "Show Smart Guides");
        private static readonly PropertyStore.Descriptor PropAuthorEmail = PropertyStore.CreateDescriptor(17, "Author Email");
        private static readonly PropertyStore.Descriptor PropAuthorName = PropertyStore.CreateDescriptor(18, "Author Name");
        private static readonly PropertyStore.Descriptor PropAuthorWebsite = PropertyStore.CreateDescriptor(19, "Author Website");
        private static readonly PropertyStore.Descriptor PropDatePublished = PropertyStore.CreateDescriptor(21, "Date Published");
        private static readonly PropertyStore.Descriptor PropKeywords = PropertyStore.CreateDescriptor(22, "Keywords");
        private static readonly PropertyStore.Descriptor PropCourseId = PropertyStore.CreateDescriptor(23, "Course Id");
        private static readonly PropertyStore.Descriptor PropCourseVersion = PropertyStore.CreateDescriptor(24, "Course Version");
        private static readonly PropertyStore.Descriptor PropSlideThumbnailGuid = PropertyStore.CreateDescriptor(25, "Thumbnail");
        private static readonly PropertyStore.Descriptor PropDuration = PropertyStore.CreateDescriptor(26, "Duration");
        private static readonly PropertyStore.Descriptor PropLaunchUrl = PropertyStore.CreateDescriptor(27, "Launch Url");
        private static readonly PropertyStore.Descriptor PropThumbnailAssetGuid = PropertyStore.CreateDescriptor(28, "Thumbnail");
        private static readonly PropertyStore.Descriptor PropTranslationLastWordExportFileName = PropertyStore.CreateDescriptor(29, "LastWordTranslationExportFileName");
        private static readonly PropertyStore.Descriptor PropTranslationLastXliffExportFileName = PropertyStore.CreateDescriptor(30, "LastXliffTranslationExportFileName");
        private static readonly PropertyStore.Descriptor PropTranslationWordIncludeOriginalTextColumn = PropertyStore.CreateDescriptor(31, "WordIncludeOriginalTextColumn");
        /// <summary>
        /// Descriptors created with only a number carry no display name.
        /// </summary>
        private static readonly PropertyStore.Descriptor PropTranslationLastImportFileName = PropertyStore.CreateDescriptor(32);
        private static readonly PropertyStore.Descriptor PropTranslationLastImportType = PropertyStore.CreateDescriptor(33);
        private static readonly PropertyStore.Descriptor PropLockGuides = PropertyStore.CreateDescriptor(34, "Lock Guides");
        private static readonly PropertyStore.Descriptor PropCmi5LaunchUrl = PropertyStore.CreateDescriptor(35, "Cmi5 Launch URL");
        private static readonly PropertyStore.Descriptor PropCmi5CourseIri = PropertyStore.CreateDescriptor(36, "Course IRI");
        private static readonly PropertyStore.Descriptor PropCmi5AssignableUnitIri = PropertyStore.CreateDescriptor(37, "Assignable Unit IRI");
        private static readonly PropertyStore.Descriptor PropUseModernHyperlinkStyle = PropertyStore.CreateDescriptor(38, "Use Modern Hyperlink Style");
        private static readonly PropertyStore.Descriptor PropTranslationWordExportSingleTable = PropertyStore.CreateDescriptor(39, "WordExportSingleTable");
        private static readonly PropertyStore.Descriptor PropTinCanLanguage = PropertyStore.CreateDescriptor(40, "Tin Can Language");
        private static readonly PropertyStore.Descriptor PropXApiActivityId = PropertyStore.CreateDescriptor(41, "xAPI Activity ID");
        private static readonly PropertyStore.Descriptor PropUseXApiUrns = PropertyStore.CreateDescriptor(42, "Use URNs for xAPI");
        private static readonly PropertyStore.Descriptor PropUseModernOutputFolderName = PropertyStore.CreateDescriptor(43, "Use Modern Output Folder Name");
        private static readonly PropertyStore.Descriptor PropReviewPlaceholdersUpgraded = PropertyStore.CreateDescriptor(44, "Review Placeholders Upgraded");
        private static readonly PropertyStore.Descriptor PropBackupToReview = PropertyStore.CreateDescriptor(45, "Backup to review");
        private static readonly PropertyStore.Descriptor PropAssetMetadataMap = PropertyStore.CreateDescriptor(46);
        private static readonly PropertyStore.Descriptor PropPlayerStringsUpgradeVersion = PropertyStore.CreateDescriptor(47);
        private static readonly PropertyStore.Descriptor PropIsTranslated = PropertyStore.CreateDescriptor(48);
        private static readonly PropertyStore.Descriptor PropTranslationTargetLanguageCode = PropertyStore.CreateDescriptor(49);
        private static readonly PropertyStore.Descriptor PropTranslationMethod = PropertyStore.CreateDescriptor(50);
        private static readonly PropertyStore.Descriptor PropTranslationVersion = PropertyStore.CreateDescriptor(51);
        private static readonly PropertyStore.Descriptor PropUseModernNotesStyle = PropertyStore.CreateDescriptor(52);
        private static readonly PropertyStore.Descriptor PropFirstExport = PropertyStore.CreateDescriptor(53);
        private static readonly PropertyStore.Descriptor PropLastExport = PropertyStore.CreateDescriptor(54);
        private static readonly PropertyStore.Descriptor PropOneClickTranslationStarted = PropertyStore.CreateDescriptor(55);
        private static readonly PropertyStore.Descriptor PropAiImageSize = PropertyStore.CreateDescriptor(59);
        private static readonly PropertyStore.Descriptor PropAiImageStyle = PropertyStore.CreateDescriptor(60);
        private static readonly PropertyStore.Descriptor PropAiImageStyleCustomPrompt = PropertyStore.CreateDescriptor(61);
        private static readonly PropertyStore.Descriptor PropVariantCourseIds = PropertyStore.CreateDescriptor(62, "Variant Course Ids");
        private static readonly PropertyStore.Descriptor PropVariantXApiActivityIds = PropertyStore.CreateDescriptor(63, "Variant xAPI Activity Ids");
        private static readonly PropertyStore.Descriptor PropVariantCmi5CourseIris = PropertyStore.CreateDescriptor(64, "Variant Course IRIs");
        private static readonly PropertyStore.Descriptor PropVariantCmi5AssignableUnitIris = PropertyStore.CreateDescriptor(65, "Variant Assignable Unit IRI");
        private static readonly PropertyStore.Descriptor PropTranslationSourceCheckSumsCalculated = PropertyStore.CreateDescriptor(66);
        private static readonly PropertyStore.Descriptor PropSingleLanguageOutput = PropertyStore.CreateDescriptor(67, "Single Language Output");
        private static readonly PropertyStore.Descriptor PropLocalizationCsatLastSubmitted = PropertyStore.CreateDescriptor(68);
        private static readonly PropertyStore.Descriptor PropLocalizationCsatLastSkipped = PropertyStore.CreateDescriptor(69);
        private static readonly PropertyStore.Descriptor PropLocalizationCsatSkipCount = PropertyStore.CreateDescriptor(70);
        private static readonly PropertyStore.Descriptor PropProjectOpenAiCaptionsGenerated = PropertyStore.CreateDescriptor(71);
        private static readonly PropertyStore.Descriptor PropLocalizationTranslateTtsAudio = PropertyStore.CreateDescriptor(72);
        private static readonly PropertyStore.Descriptor PropLocalizationTranslateVideoAudio = PropertyStore.CreateDescriptor(73);
        /// <summary>
        /// Sits above every descriptor number in this list; the highest used here is 73.
        /// </summary>
        protected const int LastPropertyId = 100;
        /// <summary>
        /// Shared by all projects and starts unsignaled. CreatePublishCacheAsync sets it only after
        /// playerCache has been assigned, so code that waits on it then sees the cache. Nothing in
        /// this class resets it.
        /// </summary>
        private static readonly ManualResetEvent CacheReady = new ManualResetEvent(false);
        private IScene scene;
        private IShapeContainer shapeContainer;
        private AiReferenceCollection aiReferences;
        private IssueData issueData;
        private IScenes scenes;
        private protected IAssets assets;
        private CharacterNameMap characterNameMap;
        private IVariables variables;
        private BackgroundAudio.BackgroundAudio backgroundAudio;
        [SerializationTestIgnore]
        private Hashtable defaultshapeappearances;
        private Publish.Player.Toc.Model.ITableOfContents toc;
        private PublishSetting publishsetting;
        [SerializationTestIgnore]
        private string cuo;
        private List<string> wordsToIgnoreList;
        private IPlayersFactory playersfactory;
        private IPlayerData playerdata;
        private bool useNewAutofitDefaults;
        private bool useNewFontScaling;
        private bool autofitUpgradable;
        private string previewfolder;
        private Size legacySize;
        private LinkedListNode<ISlideBase> slideViewCurrentNode;
        private bool navigating;
        private string uniquekey;
        private ITheme theme;
        private Guides guides;
        private IPlayerTaskState backgroundPreviewTask;
        private static IProgressManager<PublishProgressSectionId> currentProgressManager;
        private PropertyStore props;
        private int scenePasting;

        private Zaldaren.Design.Localization.Internal.Languages languages;
        private Dictionary<string, LocalizedString> playerLanguages = new Dictionary<string, LocalizedString>();
        /// <summary>
        /// Stays null until the thread-pool work item queued by the static constructor resolves it.
        /// </summary>
        private static IPlayerCache playerCache = null;

        private Zaldaren.Enums.RenderingEngineType renderingEngineType;
        private IVoice defaultVoice;

        /// <summary>
        /// The standard Windows clipboard format name for HTML fragments.
        /// </summary>
        private const string CF_HTML = "HTML Format";

        private const string PngFormat = "PNG";

        private GlossaryMeta glossaryMeta;
        /// <summary>
        /// Runs once, before the first use of Project. Outside design mode it queues the cache
        /// build on the thread pool, so resolving IPlayerCache does not hold up the caller. In
        /// design mode nothing here creates the cache or sets CacheReady.
        /// </summary>
        static Project()
        {
            if (!IDE.DesignMode)
            {
                ThreadPool.QueueUserWorkItem(CreatePublishCacheAsync);
            }
        }

        /// <summary>
        /// The state argument is ignored. If Resolve throws, CacheReady.Set is not reached and the
        /// event stays unsignaled.
        /// </summary>
        private static void CreatePublishCacheAsync(object state)
        {
            playerCache = ContainerFactoryBase.Container.Resolve<IPlayerCache>();
            CacheReady.Set();
        }

        /// <summary>
        /// Subclasses supply the concrete scenes collection and players factory.
        /// </summary>
        protected abstract IScenes CreateScenesInstance();

        protected abstract IPlayersFactory CreatePlayersFactory();

        /// <summary>
        /// The base returns null for any publish targets. Overrides can return data tied to a
        /// publish run.
        /// </summary>
        public virtual object CreatePublishUserData(IPublishTargets publishTargets = null)
        {
            return null;
        }

        /// <summary>
        /// The equality check keeps a repeated assignment of the same scene from raising a second
        /// notification. Assigning null is allowed and is notified like any other change.
        /// </summary>
        public IScene Scene
        {
            get => scene;
            set
            {
                if (scene == value) return;
                scene = value;
                NotifyCurrentSceneChanged(scene);

            }
        }

        public IShapeContainer ShapeContainer
        {
            get { return shapeContainer; }
            set
            {
                SetShapeContainer(value, false);
            }
        }

        /// <summary>
        /// Gives up early in three cases, and none of them reaches the slide-changed notification
        /// at the end: the container is already disposed, the project file is disposing, or the
        /// value is the current one. Otherwise it releases the old container's cache, stores the
        /// new one, updates the tabs for the current view, follows the container's scene, and
        /// finally reports the container's ActiveSlide.
        /// </summary>
        public void SetShapeContainer(IShapeContainer value, bool newTab)
        {
            // A disposed container is ignored. Null passes through so that the editor can be
            // cleared.
            if (value != null && value.IsDisposed) return;

            // The stored container is left unchanged in this branch. Only the slide view is
            // emptied.
            if (this.ProjectFile.IsDisposing)
            {
                // attempting to close project quickly... do not do anything with the UI...
                var mainForm = Command.MainForm;
                if (mainForm?.SlideView != null)
                {
                    mainForm.SlideView.Slide = null;
                }

                return;
            }


            // The early return also means no NotifyCurrentSlideChanged call when the value has not
            // changed.
            if (shapeContainer == value) return;

            if (shapeContainer != null)
            {
                // The outgoing container's cache is cleared before the field is overwritten,
                // because afterwards it is no longer reachable from here.
                shapeContainer.ClearCache();
            }

            shapeContainer = value;

            // Sync the tab if we are on a slide or the player object
            if (shapeContainer != null)
            {
                var mainForm = Command.MainForm;
                if (mainForm != null)
                {
                    // In the quick-tab view, an existing tab for this page is selected. Otherwise
                    // the currently selected tab and the slide view are pointed at the new page.
                    if (Command.View == Views.QuickTab) // playeroutline
                    {
                        // find the playerobject page and show it or sync it...
                        var page = mainForm.GetSlidePage(shapeContainer as ISlidePage );
                        if (page != null)
                        {
                            if (page.TabControl != null)
                            {
                                page.TabControl.SelectedPage = page;
                            }
                        }
                        else
                        {
                            // sync the tabpage to the playeroutline
                            (mainForm.TabControl.SelectedPage as CustomTabPage).Slide = shapeContainer as ISlidePage;

                            if (mainForm.SlideView != null)
                            {
                                mainForm.SlideView.Slide = shapeContainer;
                            }
                        }
                    }
                    else if (IsSlideView)
                    {
                        // Find the existing tab
                        var ssPage = shapeContainer as ISlidePage;
                        if (ssPage != null)
                        {
                            // A new tab is opened when the caller asks for one or when the tab
                            // control is already in the middle of adding a tab.
                            if (newTab || mainForm.TabControl.IsAddingTab)
                            {
                                mainForm.ShowSlidePage(ssPage);
                            }
                            else
                            {
                                // SelectSlidePage returns false when no tab shows this slide. The
                                // fallbacks then run in order: reuse the selected tab if it is not
                                // pinned; otherwise reuse the first unpinned tab that holds a
                                // slide; otherwise open a new tab. For example, if the selected
                                // tab is pinned and a second, unpinned tab shows another slide,
                                // that second tab is switched to this slide and then selected.
                                if (!mainForm.SelectSlidePage(ssPage))
                                {
                                    // no tab page, so sync the tabpage to the slide page, if it is not pinned
                                    // if so, then create a new page for the selected page
                                    if (mainForm.TabControl.SelectedPage != null)
                                    {
                                        var selectedPage = mainForm.TabControl.SelectedPage as CustomTabPage;
                                        if (selectedPage != null && !selectedPage.IsPinned)
                                        {
                                            selectedPage.Slide = ssPage;
                                            mainForm.SlideView.Slide = shapeContainer;
                                            if (Features.SlideTabImprovements.IsAvailable())
                                            {
                                                mainForm.TabControl.AdjustTabs();
                                            }
                                        }
                                        else
                                        {
                                            var selectPage = mainForm.TabControl.TabPages.GetTabPages().OfType<CustomTabPage>().FirstOrDefault(page => !page.IsPinned && page.Slide != null);
                                            if (selectPage != null)
                                            {
                                                selectPage.Slide = ssPage;
                                                mainForm.SlideView.Slide = shapeContainer;
                                                mainForm.SelectSlidePage(ssPage);
                                            }
                                            else
                                            {
                                                mainForm.ShowSlidePage(ssPage);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // With the slide-tab feature on, each slide-based container shown here is
                    // added to the navigation history. Containers that are not ISlideBase are not
                    // recorded.
                    if (Features.SlideTabImprovements.IsAvailable())
                    {
                        if (shapeContainer is ISlideBase slideBase)
                        {
                            AddNavigationItem(slideBase);
                        }
                    }
                }

                // The current scene follows the container's scene. A container without a scene
                // leaves Scene as it was.
                if (shapeContainer.Scene != null)
                {
                    Scene = shapeContainer.Scene;
                }
            }
            else
            {
                // Clearing the container empties both the selected tab's slide and the slide view.
                var mainForm = Command.MainForm;
                if (mainForm?.SlideView != null)
                {
                    if (mainForm.TabControl.SelectedPage != null)
                    {
                        (mainForm.TabControl.SelectedPage as CustomTabPage).Slide = null;
                    }

                    if (mainForm.SlideView != null)
                    {
                        mainForm.SlideView.Slide = null;
                    }
                }
            }

            // ActiveSlide is passed on only when it is an ISlide. Otherwise, or when the container
            // is null, listeners receive null.
            var slide = shapeContainer?.ActiveSlide as ISlide;
            NotifyCurrentSlideChanged(slide);
        }

        /// <summary>
        /// The base ignores every argument and returns false, leaving the action list untouched.
        /// </summary>
        public virtual bool PublishCustomActions(IActionList actions, IPlayerService service, bwObject _bwObject, ITriggerBase trigger, object context, bool reverse = false)
        {
            return false;
        }

        public Zaldaren.Design.Ai.IAiReferenceCollection AiReferences
        {
            // Created on first read and reused on later reads.
            get { return aiReferences ?? (aiReferences = new AiReferenceCollection(this)); }
        }

        public ISlide EmbeddedSlide { get; set; }

        /// <summary>
        /// Virtual, so subclasses can decide what counts as slide view.
        /// </summary>
        public virtual bool IsSlideView
        {
            get { return Command.View == Views.Slide; }
        }

        public virtual bool Resizing { get; } = false;

        /// <summary>
        /// The project's own thumbnail guid is swapped only when it matches the old asset. The
        /// replacement then goes to every scene, the player data and the default theme. Background
        /// audio is skipped when it is null.
        /// </summary>
        public virtual void ReplaceAsset(IReplacementAssetInfo replacementAssetInfo)
        {
            if (ThumbnailAssetGuid == replacementAssetInfo.OldAsset.Guid)
            {
                ThumbnailAssetGuid = replacementAssetInfo.NewAsset.Guid;
            }

            foreach (var item in Scenes)
            {
                ((IAssetUser)item).ReplaceAsset(replacementAssetInfo);
            }

            ((IAssetUser)this.PlayerData).ReplaceAsset(replacementAssetInfo);
            ((IAssetUser)this.DefaultTheme).ReplaceAsset(replacementAssetInfo);
            this.BackgroundAudio?.ReplaceAsset(replacementAssetInfo);
        }

        /// <summary>
        /// Adds nothing at all if the project is disposing or disposed, or if scenes, player data,
        /// default theme or background audio is missing. The project thumbnail is recorded as a
        /// weak reference. Every other part is asked to add its own references.
        /// </summary>
        private void AddCommonAssetReferences(IAssetUsageCalculator calculator)
        {
            if (IsDisposing || IsDisposed) return;
            if (Scenes == null || PlayerData == null || DefaultTheme == null || BackgroundAudio == null) return;

            calculator.AddWeakReference(this, ThumbnailAssetGuid);
            foreach (var item in Scenes)
            {
                item.AddAssetReference(calculator);
            }

            this.PlayerData.AddAssetReference(calculator);
            this.DefaultTheme.AddAssetReference(calculator);
            this.BackgroundAudio.AddAssetReference(calculator);
        }

        /// <summary>
        /// An early return inside AddCommonAssetReferences does not stop the Assets step below, so
        /// project-owned assets are still counted.
        /// </summary>
        public virtual void AddAssetReference(IAssetUsageCalculator calculator)
        {
            AddCommonAssetReferences(calculator);

            if (!(calculator is IAssetConsumerCalculator))
            {
                //only add in assets owned by this project, not from scenes
                this.Assets.AddAssetReference(calculator);
            }
        }

        /// <summary>
        /// The consumer name shown for the project comes from a localized resource string.
        /// </summary>
        string IAssetConsumerSlide.ConsumerSlideName
        {
            get
            {
                return Zaldaren.Design.Properties.Resources.Project;
            }
        }

        /// <summary>
        /// As an asset consumer, the project has an empty name and an empty index path, acts as its
        /// own consumer slide, and is never inside a scene or a slide. Navigate does nothing.
        /// </summary>
        public string ConsumerName
        {
            get { return ""; }
        }

        public IndexPath IndexPath
        {
            get { return IndexPath.Empty; }
        }

        public IAssetConsumerSlide ConsumerSlide
        {
            get { return this; }
        }

        public bool IsContainedWithinScene(object scene)
        {
            return false;
        }

        public bool IsContainedWithinSlide(object slide)
        {
            return false;
        }

        void IAssetConsumer.Navigate()
        {

        }

        /// <summary>
        /// Returns all of the referenced variables used in the entire project.
        /// </summary>
        /// <returns></returns>
        public System.Collections.Generic.IReadOnlyList<VariableReferenceItem> GetVariablesUsed()
        {
            var items = new List<VariableReferenceItem>();

            var extendedVariableReferences = GetExtendedVariableReferences();
            if (extendedVariableReferences != null)
            {
                items.AddRange(extendedVariableReferences);
            }

            foreach (var scene in GetAllScenes())
            {
                items.AddRange(scene.GetVariablesUsed());
            }

            if (DefaultTheme != null && DefaultTheme.MasterSlides != null)
            {
                foreach (var master in DefaultTheme.MasterSlides)
                {
                    items.AddRange(master.GetVariablesUsed());
                    foreach (var layout in master.Layouts)
                    {
                        items.AddRange(layout.GetVariablesUsed());
                    }
                }
            }

            return items;

        }

#region Outline Properties

        public Guid ProjectThumbnailId
        {
            // This is the id passed to BeginGetThumbnail when a non-slide factory renders the
            // thumbnail.
            get => projectThumbnailId;
        }

        protected internal virtual ISlide ThumbnailSlide
        {
            // The candidate is the primary slide when there is one, otherwise the first slide of
            // the first scene that has slides. With no primary and scenes A (no slides) and B (s1,
            // s2), the candidate is s1. A non-empty SlideThumbnailGuid that is not the primary's
            // guid overrides the candidate, but only if GetSlide finds that slide. If there is no
            // candidate, null is returned and the override is not even looked up.
            get
            {
                var thumbnailSlidePrimary = Primary?.Primary;
                var thumbnailSlide = thumbnailSlidePrimary ?? Scenes.Where(s => s.Slides.Count > 0).FirstOrDefault()?.Slides.First();
                // No slides anywhere means there is nothing to render.
                if (thumbnailSlide == null)
                {
                    return null;
                }

                if (SlideThumbnailGuid == Guid.Empty || SlideThumbnailGuid == thumbnailSlidePrimary?.Guid)
                {
                    return thumbnailSlide;
                }

                var overrideThumbnail = GetSlide(SlideThumbnailGuid);
                if (overrideThumbnail != null)
                {
                    thumbnailSlide = overrideThumbnail;
                }
                return thumbnailSlide;
            }
        }

        private IImageContainer GetThumbnailOverride()
        {
            // Returns null when no override guid is set or when the asset cannot be found.
            // Otherwise it returns the asset's first image.
            var thumbnailGuid = ThumbnailAssetGuid;
            if (thumbnailGuid == Guid.Empty)
            {
                return null;
            }

            return Assets.FindAsset(thumbnailGuid)?.GetImage(0);
        }

        /// <summary>
        /// Only an ISlide thumbnail slide gives an image; a null slide gives null.
        /// </summary>
        public Image GetPrimaryLanguageThumbnail(int maxSize)
        {
            return GetPrimaryLanguageThumbnail(ThumbnailSlide, maxSize);
        }

        public Image GetThumbnail(int maxSize)
        {
            // Reads the thumbnail already stored in the project file's properties rather than
            // rendering one.
            return this.ProjectFile.Properties.Thumbnail.GetThumbnailImage(maxSize);
        }

        public Image GetThumbnail()
        {
            // The larger side of the project, capped at 940. For 1280x720 this gives min(940,
            // 1280) = 940; for 800x600 it gives 800.
            return CreateThumbnail(Math.Min(940, Math.Max(Size.Width, Size.Height)));
        }

        /// <summary>
        /// When player data exists, play/pause and the playback speed control are switched on. The
        /// autofit upgrade runs only when the environment setting for upgraded text is on.
        /// </summary>
        public void EnsureAccessibility()
        {
            if (PlayerData != null)
            {
                PlayerData.PlayPause = true;
                PlayerData.ShowPlaybackSpeedControl = true;  // default the playback speed control to on, happens for up-versioned V10 projects
            }

            if (Zaldaren.Windows.Forms.Instances.EnvironmentSettings.NewProjectsUseUpgradedText)
            {
                this.UpgradeAutofit();
            }
        }

        public Image CreateThumbnail(int maxSize)
        {
            // The image container is disposed when the using block ends. When it has no image, the
            // thumbnail slide is rendered instead.
            using (var thumbnailAsset = GetThumbnailOverride())
            {
                if (thumbnailAsset?.Image == null)
                {
                    return GetThumbnail(ThumbnailSlide, maxSize);
                }
                else
                {
                    return thumbnailAsset.Image.Resize(maxSize, InterpolationMode.HighQualityBicubic);
                }
            }
        }

        protected static Image GetPrimaryLanguageThumbnail(IThumbnailFactory factory, int maxSize)
        {
            // Only slides have a primary-language thumbnail; any other factory gives null.
            if (!(factory is ISlide slide ))
            {
                return null;
            }

            return slide.GetPrimaryLanguageThumbnail(maxSize)?.Image;
        }

        protected Image GetThumbnail(IThumbnailFactory thumbnailFactory, int maxSize)
        {
                // Slides render synchronously with the project-thumbnail mask. Other factories
                // render asynchronously: the wait handle travels as the async state, and the wait
                // lasts up to 10 seconds. On timeout, null is returned and EndGetThumbnail is
                // never called.
                if (thumbnailFactory is ISlide slide)
                {
                    return slide.GetSlideImage(maxSize, false, PaintState.ProjectThumbnailMask);
                }

                if (thumbnailFactory != null)
                {
                    using (var sync = new ManualResetEvent(false))
                    {
                        var async = thumbnailFactory.BeginGetThumbnail(GetThumbnailCallback, maxSize, sync, projectThumbnailId);

                        if (sync.WaitOne(TimeSpan.FromSeconds(10)))
                        {
                            // The factory's thumbnail is disposed once the resized copy has been
                            // taken from it.
                            using (var thumbnail = thumbnailFactory.EndGetThumbnail(async))
                            {
                                return thumbnail.Image.Resize(maxSize, InterpolationMode.HighQualityBicubic);
                            }
                        }
                    }
                }

                return null;
        }

        /// <summary>
        /// The AsyncState is the ManualResetEvent created in GetThumbnail. If the callback fires
        /// after the 10-second wait gave up, the using block may already have disposed the handle,
        /// so the IsClosed check stops Set from running on a closed handle.
        /// </summary>
        private static void GetThumbnailCallback(IAsyncResult asyncResult)
        {
            var handle = asyncResult.AsyncState as ManualResetEvent;

            if (handle != null && !handle.SafeWaitHandle.IsClosed)
            {
                handle.Set();
            }
        }
#endregion


        #region Timeline Events
        /// <summary>
        /// Handlers are stored in the shared Events list under EventTimelineTimeChanged rather than
        /// in a backing delegate field.
        /// </summary>
        public event ScrubbingEvent TimelineTimeChanged
        {
            add { Events.AddHandler(EventTimelineTimeChanged, value); }
            remove { Events.RemoveHandler(EventTimelineTimeChanged, value); }
        }


        #endregion

        /// <summary>
        /// Wraps the time in ScrubbingEventArgs and hands it to OnTimelineTimeChanged. The value is
        /// passed on unchanged.
        /// </summary>
        public void NotifyTimelineTimeChanged(int time)
        {
            OnTimelineTimeChanged(new ScrubbingEventArgs(time));
        }
    }
}
