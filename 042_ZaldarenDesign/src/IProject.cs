/*
 * Declares the contract for an open design project. IProject gathers scenes, slides, themes,
 * triggers, variables, publish and translation settings, editor view options and upgrade flags,
 * and joins them with the player, clipboard, undo and spell-check roles it inherits. IProjectBase,
 * at the end, holds the smaller core that IProject builds on: the file link, languages, assets,
 * undo manager, package saving, thumbnails and issue providers. Several members come in pairs that
 * bracket work, such as batch operations and scene paste.
 */
using IClipboard = Zaldaren.Model.IClipboard;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Caching;
using Zaldaren.Design.Ai;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Localization;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Publish.Player.Toc.Model;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.TextToSpeech;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.Package;
using Zaldaren.Player;
using Zaldaren.ProjectVisitor;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Threading;
using Zaldaren.Timeline.Events;
using Zaldaren.Translation;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms.Spelling;

namespace Zaldaren.Design
{
    /// <summary>
    /// One project object fills many roles at once, among them undo target, clipboard, spell-check
    /// rule source, player content provider and translation node. Cache and Size are declared again
    /// here. This Size adds a setter and hides the read-only IProjectBase.Size, so one public
    /// get/set property in an implementing class satisfies both.
    /// </summary>
    public interface IProject : IProjectBase, INamedIdentifiable, IAssetConsumer, IDisposable, IPlayerDataProvider, IUndoRedo, ISpellCheckerRules, IDocument, IEnumerable, IPlayerContentProvider, IClipboard, IBranchList, IPlayerContent, IPlayerContentMeta, IPlayerSearchProvider, ITranslationItemsProvider, IPlayerProject, IQuizData, IProjectMetadata, ITranslationNode, IProjectNode, ITranslationMediaItemsProvider
    {
        /// <summary>
        /// Goes with IsDisposing and IsDisposed below, which let late callbacks check the project's
        /// state before using it.
        /// </summary>
        event EventHandler Disposing;
        event ScrubbingEvent TimelineTimeChanged;
        event EventHandler<EventArgs> ProjectSizeChanged;
        /// <summary>
        /// Exposed as plain object so callers can lock on it. Any code that guards the same data
        /// must lock this one instance.
        /// </summary>
        object SyncRoot { get; }
        string Description { get; set; }
        IPlayersFactory PlayersFactory { get; }
        IProjectResourceCache Cache { get; }
        IScene Scene { get; set; }
        /// <summary>
        /// Can be set directly. SetShapeContainer below does the same job but also takes a newTab
        /// flag, so use it where that choice matters.
        /// </summary>
        IShapeContainer ShapeContainer { get; set; }
        ISlide EmbeddedSlide { get; set; }
        ITheme DefaultTheme { get; }

        Zaldaren.Design.Triggers.IVariables Variables { get; }
        ITableOfContents TableOfContents { get; }
        RadioButtonStyle DefaultRadioStyle { get; set; }
        CheckBoxStyle DefaultCheckStyle { get; set; }
        IScenes Scenes { get; }
        Guid StateGuid { get; set; }
        XName XName { get; }
        Guid ProjectThumbnailId { get; }
        IPlayerCache PlayerCache { get; }
        /// <summary>
        /// Of PublishSettings, ProjectPublishSettings and the typed PublishSetting, only this one
        /// has a setter.
        /// </summary>
        string PublishSettings { get; set; }
        string ProjectPublishSettings { get; }
        IDictionary<string, string> AssetMetadata { get; }
        IAiReferenceCollection AiReferences { get; }
        PublishSetting PublishSetting { get; }
        string UniqueKey { get; }
        IScene Primary { get; set; }
        string PreviewFolder { get; }
        Guides Guides { get; }
        bool Resizing { get; }
       
        bool IsDisposing { get; }
        bool IsDisposed { get; }
        bool IsReadyForBackgroundProcessing { get; }
        bool UseModernHyperlinkStyle { get; }
        bool UseXApiUrns { get; }
        bool UseModernOutputFolderName { get; set; }
        bool UseModernNotesStyle { get; set; }
       
        bool SnapObjectsToGrid { get; set; }
        bool SnapObjectsToObjects { get; set; }
        bool ShowGrid { get; set; }
        bool ShowGuides { get; set; }
        bool LockGuides { get; set; }
        int GridSpacing { get; set; }

        public int PlayerStringsUpgradeVersion { get; set; }
        Size Size {get; set;}
        Size SizeWithFrame { get; }
        string AudioSettings { get; set; }
        string Directory { get; }
        string OutputFolderName { get; }
        Size OutputSize { get; }
        bool CanPublish { get; }
        int MaxLMSViewCount { get; }
        string MessageSceneName { get; }
        int PublishedSlideCount { get; }
        int PublishedNavigationCount { get; }
        int PublishedAdditionalStepCount { get; }
        string PublishedStartObjectPath { get; }
        bool PublishedContentRequiresPlayerTopBar { get; }
        bool PublishedContentRequiresPlayerBottomBar { get; }
        string FullOutputPath { get; }
        TimeSpan AutomationDuration { get; }
        string AutomationDescription { get; }
        int SlideCount { get; }
        int TotalSlideCount { get; }
        string PromptFontName { get; }
        Guid PrimaryGuid { get; }
        IPlayerSlideBank SlideBank { get; }
        string PublishContentName { get; }
        /// <summary>
        /// Can be set directly, or through ChangeRenderingEngineType or its sliced form. The sliced
        /// form spreads the work over an IWorkSlicer and returns a Task to await.
        /// </summary>
        RenderingEngineType RenderingEngineType { get; set; }
        /// <summary>
        /// UseNewAutofitDefaults, AutofitSettingsUpgraded and UpgradeAutofit belong together.
        /// IProjectBase.CheckAutofitUpgradable is the matching check on the base contract.
        /// </summary>
        public bool UseNewAutofitDefaults { get; }
        public bool AutofitSettingsUpgraded { get; set; }

        void UpgradeAutofit();

        public bool CanCollectLayoutIssueFinderFeedback { get; set; }

        /// <summary>
        /// Font scaling and review item linking follow the same shape as autofit: a get-only flag
        /// here plus UpgradeFontScaling and TryUpgradeReviewItemLinking further down.
        /// </summary>
        public bool UseNewFontScaling { get; }
        public bool ReviewItemLinkingUpgraded { get; }
        public IVoice DefaultVoice { get; set; }
        public bool DefaultGenerateCaptions { get; set; }
        int TextToSpeechShapesCount { get; }
        int AiSoundsCount { get; }
        public string AuthorName { get; set; }
        public string AuthorWebsite { get; set; }
        public string AuthorEmail { get; set; }
        public bool BackupToReview { get; set; }
        public BackgroundAudio.BackgroundAudio BackgroundAudio { get; }
        bool HideSpellCheckErrors { get; }
        public bool IsTranslated { get; set; }
        public bool ProjectOpenAiCaptionsGenerated { get; set; }
        public string TranslationTargetLanguageCode { get; set; }
        public TranslationMethod TranslationMethod { get; set; }
        public string TranslationVersion { get; set; }
        /// <summary>
        /// DateTime is not nullable, so these properties cannot use null to mark an unset value.
        /// </summary>
        public DateTime FirstExport { get; set; }
        public DateTime LastExport { get; set; }
        public DateTime OneClickTranslationStarted { get; set; }

        public string AiImageSize { get; set; }
        public string AiImageStyle { get; set; }
        public string AiImageStyleCustomPrompt { get; set; }

        void ResizeTextboxesForRenderingEngine();
        
        /// <summary>
        /// The property is get-only, but the Dictionary it returns is mutable, so callers can
        /// change entries in place.
        /// </summary>
        public Dictionary<string, DateTime> LastAppliedChangeRequests { get; }



        // Translation Source demo features
        public bool IsLocalizationDemoFile { get; set; }
        public DateTime LocalizationCsatLastSubmitted { get; set; }
        public DateTime LocalizationCsatLastSkipped { get; set; }
        public int LocalizationCsatSkipCount { get; set; }
        public bool LocalizationTranslateTtsAudio { get; set; }
        public bool LocalizationTranslateVideoAudio { get; set; }

        public bool HasFirstLevelAnimations { get; }
        public GlossaryMeta GlossaryMeta { get; set; }
        public void SetDefaultShapeAppearance(object key, IAppearance defaultAppearance);
        void IgnoreRepeatedWord(string word);
        void IgnoreWord(string word);
        void DispatchImportedAdditionalSlides();
        Task DispatchReadyForInteraction(bool isNewStory);
        /// <summary>
        /// Batch notices come in two start/done pairs, a plain pair and a NotSuspended pair.
        /// Balance each start with the done call of the same form.
        /// </summary>
        void NotifyBatchOperationStart(BatchOperation batch);
        void NotifyBatchOperationStartNotSuspended(BatchOperation batch);
        void NotifyBatchOperationDone(BatchOperation batch);
        void NotifyBatchOperationDoneNotSuspended(BatchOperation batch);
        void MakeDirty(bool force = false);
        IAppearance GetDefaultShapeAppearance(object key);
        IReadOnlyList<IScene> GetAllScenes();
        IEnumerable<ITriggerBase> GetAllTriggers();
        IMasterSlide CreateMasterSlideInstance();
        Zaldaren.Design.Triggers.UI.TriggerWizard CreateTriggerWizardInstance(bool canChangeProvider);
        void SetShapeContainer(IShapeContainer value, bool newTab);
        IScene GetScene(Guid guid);
        bool Supports(ProjectFeature feature);
        object CreatePublishUserData(Zaldaren.Windows.Forms.Publishing.IPublishTargets publishTargets = null);
        void NotifyLayoutAdded(IBaseLayout layout);
        void NotifyLayoutRemoved(IBaseLayout layout);
        void NotifySlideBackgroundChanged(ISlideBase slide);
        void OnShapeAdding(ShapeEventArgs e);
        void OnShapeAdded(ShapeEventArgs e);
        void OnShapeRemoving(ShapeEventArgs e);
        void OnShapeRemoved(ShapeEventArgs e);
        void NotifyShapeSelected(ISlideBase slide, LayerSelectionEventArgs e);
        /// <summary>
        /// AddTheme defaults allowDups to false, while InternalAddTheme takes the flag explicitly.
        /// Both return a List of IMasterSlide.
        /// </summary>
        List<IMasterSlide> AddTheme(ITheme theme, bool allowDups = false);
        void SetDefaultMasterSlide(string role, IMasterSlide masterSlide);
        void NotifySlideTimeChanged(ISlideBase slide);
        void NotifySlideTransitionChanged(ISlideBase slide);
        void SpellingLinkClicked(object context, SpellingLinkClickedEventArgs e);
        void CancelPreview();
        /// <summary>
        /// The flags go in the order bottom buttons, side bar, title bar links. That is the reverse
        /// of the Has methods below, so match by position, for example
        /// GetSizeWithFrame(HasPlayerBottomButtons(), HasPlayerSideBarLinks(),
        /// HasPlayerTitleLinks()).
        /// </summary>
        Size GetSizeWithFrame(bool hasplayerbottombuttons, bool hasplayersidebar, bool hasplayertitlebarlinks);
        bool HasPlayerTitleLinks();
        bool HasPlayerSideBarLinks();
        bool HasPlayerBottomButtons();
        global::Zaldaren.Bridgewater.Player.bwContent GetContentObject(IPlayerService service, IPlayerContent publishContent);
        void NotifyTriggerChanged(ITriggerBase trigger);
        IMasterSlide GetDefaultMasterSlide(string role);
        void NotifyTriggerRemoved(ITriggerBase trigger);
        void NotifyTriggerAdded(ITriggerBase trigger);
        /// <summary>
        /// Completion is reported through a RunWorkerCompletedEventHandler, the BackgroundWorker
        /// callback type, so results and errors arrive in RunWorkerCompletedEventArgs.
        /// CancelPreview and NotifyDirtyPreview are the related calls.
        /// </summary>
        void PreparePreview(IPlayerContentProvider provider, bool showProgress, RunWorkerCompletedEventHandler completedCallback);
        /// <summary>
        /// Slides can be looked up by Guid or by string key. FindSlideFromGuid below is a second,
        /// separately named Guid lookup.
        /// </summary>
        ISlide GetSlide(Guid guid);
        ISlide GetSlide(string key);
        void NotifySlideAdded(ISlide slide);
        void NotifySlideRemoved(ISlide slide);
        void OnShapeButtonClicked(ShapeButtonClickEventArgs e);
        void NotifyShapeMoving(IReadOnlyList<IShape> shapes, MoveReason moveReason);
        /// <summary>
        /// The id comes back through a ref parameter, so the caller's current string goes in and
        /// may be replaced.
        /// </summary>
        void GetShapeHotLinkId(IShape shape, ref string hotLinkID);
        int GetLayoutUseCount(IBaseLayout layout, UseCountReason reason);
        void NotifyShapeAnimationChanged(IReadOnlyList<IShape> shapes);
        Size MaxSizeByAssetGuid(Guid assetGuid, SizeF targetSize);
        void NotifyShapeMoved(IReadOnlyList<IShape> shapes, MoveReason moveReason);
        bool PublishCustomActions(IActionList actions, IPlayerService service, global::Zaldaren.Bridgewater.Player.Objects.bwObject _bwObject, ITriggerBase trigger, object context, bool reverse = false);
        void NotifyTriggerLinkToChanged(ITriggerBase trigger);
        void AddContent(IPlaceholder placeHolder, PlaceholderType placeHolderType);
        void PasteTo(ISlideBase slide, PasteFormatting pasteFormatting = PasteFormatting.KeepSourceFormatting, ShapePasteSpecialOptions pasteSpecialOptions = null);
        ISlide FindSlideFromGuid(Guid slideGuid);
        void OnPublish(CancelPublishEventArgs e);
        List<IMasterSlide> InternalAddTheme(ITheme theme, bool allowdups);
        void SetPlayerTitle(string newTitle, bool userDefined = false);
        void NotifySceneRemoved(IScene scene);
        void NotifySceneAdded(IScene scene);
        /// <summary>
        /// Call EndScenePaste after every BeginScenePaste, including when the paste fails, so the
        /// two stay balanced.
        /// </summary>
        void BeginScenePaste();
        void EndScenePaste();
        bool IsOlderThan(Version version);
        void NotifyDirtyPreview();
        void NotifyTimelineTimeChanged(int time);
        global::System.Drawing.Image GetThumbnail(int maxSize);
        IReadOnlyList<VariableReferenceItem> GetVariablesUsed();
        /// <summary>
        /// A temporary reference is identified by a variable guid and an object guid together.
        /// RemoveTemporaryVariableReference takes the same two values.
        /// </summary>
        void AddTemporaryVariableReference(Guid variableGuid, Guid objectRefGuid);
        void RemoveTemporaryVariableReference(Guid variableGuid, Guid objectRefGuid);
        bool ContainsCaptions();
        bool ContainsThreeSixtyDegreeImage();
        void ForcePlayersFactoryReload();
        void ChangeRenderingEngineType(RenderingEngineType value);
        Task ChangeRenderingEngineTypeInSlicesAsync(RenderingEngineType value, IWorkSlicer workSlicer);
        void RestoreExtraData(Dictionary<object, Guid> extraData, Action<IClipboardProjectDataProvider> updateAssets);
        void UpgradeFontScaling();
        void UpgradeReviewPlaceholders();
        void TryUpgradeTranslationSourceCheckSums();
        /// <summary>
        /// Returns a bool and can take an optional item processor. CountTranslationUpdates gives a
        /// per-language count for the same kind of language list.
        /// </summary>
        bool CheckForTranslationUpdates(IEnumerable<ILanguage> languages, TranslationItemUpdateProcessor translationItemProcessor = null);
        IReadOnlyDictionary<ILanguage, TranslationUpdateCount> CountTranslationUpdates(IEnumerable<ILanguage> languages);
        void AddMaxPictureAssetSizes(IEnumerable<IShape> shapes = null);
        IDictionary<string, object> CreatePublishStartAnalyticsProperties();
        IDictionary<string, object> CreatePublishEndAnalyticsProperties();
        void TryUpgradeReviewItemLinking();
        void LinkReviewItem(string reviewItemId);
        void UnlinkReviewItem(string reviewItemId);
        /// <summary>
        /// Returns Guid?, so callers must handle a result with no value.
        /// SetReachProjectIdForLanguage stores one id per language.
        /// </summary>
        Guid? GetReachProjectIdForLanguage(ILanguage language);
        void SetReachProjectIdForLanguage(ILanguage language, Guid projectId);
        int GetLayoutIssueCount();
        /// <summary>
        /// Takes a CancellationToken so a long count can be stopped. GetLayoutIssueCount returns a
        /// single int without one.
        /// </summary>
        List<LayoutIssueData> GetLayoutIssuesCountByLangByType(CancellationToken cancellationToken);
        /// <summary>
        /// Slide navigation history is a LinkedList. This is the current node, and NavigateTo moves
        /// to a given node. Check CanNavigateBack and CanNavigateForward before calling
        /// NavigateBack and NavigateForward.
        /// </summary>
        LinkedListNode<ISlideBase> SlideViewCurrentNode { get; }
        void NavigateTo(LinkedListNode<ISlideBase> node);
        void NavigateBack();
        void NavigateForward();
        bool CanNavigateBack { get; }
        bool CanNavigateForward { get; }
        /// <summary>
        /// Maps a language code to a list of report ids, which is why SetTranslationMemoryReportId
        /// takes an append flag.
        /// </summary>
        Dictionary<string, List<string>> TranslationMemoryReportIds { get; }
        void SetTranslationMemoryReportId(string languageCode, string translationMemoryReportId, bool append);
        string ReviewProjectId { get; }
    }

    /// <summary>
    /// The core contract that IProject extends. Its Size is get-only; IProject adds the setter.
    /// </summary>
    public interface IProjectBase : INamedIdentifiable, IAssetUser, IAssetConsumer, IDisposable
	{
        event EventHandler Saving;
        event EventHandler Saved;
        event FileEventHandler Loaded;
        /// <summary>
        /// A settable link to the file. IProjectFile.Project points back, so the two refer to each
        /// other.
        /// </summary>
        IProjectFile ProjectFile { get; set; }
        IProjectResourceCache Cache { get; }
        ILanguages Languages { get; }
        bool IsMultiLanguageProject { get; }
        IAssets Assets { get; }
        IUndoManager UndoManager { get; }
        CharacterNameMap CharacterNameMap { get; }
        Size Size { get; }
        string TempDirectory { get; }
        void Repair(IPackageErrors errors);
        void SetAsNewInstance(bool unlinkReviewItems = false);
        void EnsureAccessibility();
		/// <summary>
		/// CreateThumbnail and GetPrimaryLanguageThumbnail both take a pixel size and return a
		/// System.Drawing.Image, which is IDisposable.
		/// </summary>
		Image CreateThumbnail(int thumbnailSizePixels);
        Image GetPrimaryLanguageThumbnail(int thumbnailSizePixels);
        string GetTitle(bool includeFileName = true);
        string GetTitleForLanguage(ILanguage language, bool includeFileName = true);
        string GetFileNameFromTitle();
        void SaveToPackage(IPackage package, XContextState state, ILanguage language = null);
        IEnumerable<IShape> GetAllShapes();
        /// <summary>
        /// Declared with params, so it can be called with several assets, with an array, or with
        /// none.
        /// </summary>
        IEnumerable<IAssetConsumer> GetAllConsumersOfAssets(params IAsset[] assets);
        void CheckAutofitUpgradable();
        /// <summary>
        /// The token defaults to none, so callers that want cancellation must pass one.
        /// </summary>
        IEnumerable<IIssueProvider> GetIssueProviders(CancellationToken cancellationToken = default);
    }
}
