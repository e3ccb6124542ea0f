using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Publish.Player.Toc.Model;
using Zaldaren.Design.TextToSpeech;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.Player;
using Zaldaren.Translation;
using IVariables = Zaldaren.Design.Triggers.IVariables;

namespace Zaldaren.Design
{
    /// <summary>
    /// The project's stored properties (title, author, course ids, translation and AI settings ...),
    /// each kept in the property store under its descriptor, and the members that hand out the
    /// project's collections and state.
    /// </summary>
    public abstract partial class Project
    {
        private readonly object syncRoot = new object();
        private EventHandlerList events;
        private CourseIds courseIds;
        private CourseIds xApiActivityIds;
        private CourseIds cmi5CourseIris;
        private CourseIds cmi5AssignableUnitIris;

        protected EventHandlerList Events => events ?? (events = new EventHandlerList());

        public object SyncRoot => syncRoot;

        #region Stored properties

        public Size Size
        {
            get => Properties.GetSize(PropSize, legacySize.IsEmpty ? Workspace.DefaultProjectSize : legacySize);
            set => Properties.SetSize(PropSize, value);
        }

        public string PublishSettings
        {
            get => Properties.GetString(PropPublishSettings, string.Empty);
            set
            {
                Properties.SetString(PropPublishSettings, value);
                // The publish setting is read again from the new settings when next asked for.
                publishsetting = null;
            }
        }

        public string AudioSettings
        {
            get => Properties.GetString(PropAudioSettings, string.Empty);
            set => Properties.SetString(PropAudioSettings, value);
        }

        public string Title
        {
            get => Properties.GetString(PropTitle, string.Empty);
            set
            {
                if (Title == value) return;
                Properties.SetString(PropTitle, value);
                NotifyTitleChanged();
            }
        }

        public string Description
        {
            get => Properties.GetString(PropDescription, string.Empty);
            set => Properties.SetString(PropDescription, value);
        }

        public string PromptFontName => Properties.GetString(PropPromptFontName, string.Empty);

        public string AuthorName
        {
            get => Properties.GetString(PropAuthorName, string.Empty);
            set => Properties.SetString(PropAuthorName, value);
        }

        public string AuthorEmail
        {
            get => Properties.GetString(PropAuthorEmail, string.Empty);
            set => Properties.SetString(PropAuthorEmail, value);
        }

        public string AuthorWebsite
        {
            get => Properties.GetString(PropAuthorWebsite, string.Empty);
            set => Properties.SetString(PropAuthorWebsite, value);
        }

        public DateTime DatePublished
        {
            get => Properties.GetDateTime(PropDatePublished, DateTime.MinValue);
            set => Properties.SetDateTime(PropDatePublished, value);
        }

        public string Keywords
        {
            get => Properties.GetString(PropKeywords, string.Empty);
            set => Properties.SetString(PropKeywords, value);
        }

        public string CourseVersion
        {
            get => Properties.GetString(PropCourseVersion, string.Empty);
            set => Properties.SetString(PropCourseVersion, value);
        }

        /// <summary>
        /// The course's version as the metadata names it.
        /// </summary>
        public string Version
        {
            get => CourseVersion;
            set => CourseVersion = value;
        }

        public string Duration
        {
            get => Properties.GetString(PropDuration, string.Empty);
            set => Properties.SetString(PropDuration, value);
        }

        public Guid SlideThumbnailGuid
        {
            get => Properties.GetGuid(PropSlideThumbnailGuid, Guid.Empty);
            set => Properties.SetGuid(PropSlideThumbnailGuid, value);
        }

        public Guid ThumbnailAssetGuid
        {
            get => Properties.GetGuid(PropThumbnailAssetGuid, Guid.Empty);
            set => Properties.SetGuid(PropThumbnailAssetGuid, value);
        }

        public string TinCanLaunchUrl
        {
            get => Properties.GetString(PropLaunchUrl, string.Empty);
            set => Properties.SetString(PropLaunchUrl, value);
        }

        public string Cmi5LaunchUrl
        {
            get => Properties.GetString(PropCmi5LaunchUrl, string.Empty);
            set => Properties.SetString(PropCmi5LaunchUrl, value);
        }

        public string TinCanLanguage
        {
            get => Properties.GetString(PropTinCanLanguage, string.Empty);
            set => Properties.SetString(PropTinCanLanguage, value);
        }

        /// <summary>
        /// The course ids (SCORM/AICC), with a variant per language in multi-language projects.
        /// </summary>
        public ICourseIds CourseIds => courseIds ?? (courseIds = new CourseIds(this, null, Properties, PropCourseId, PropVariantCourseIds, id => id ?? string.Empty));

        /// <summary>
        /// The xAPI activity ids; an empty one falls back to the course id.
        /// </summary>
        public ICourseIds XApiActivityIds => xApiActivityIds ?? (xApiActivityIds = new CourseIds(this, CourseIds, Properties, PropXApiActivityId, PropVariantXApiActivityIds, id => id));

        /// <summary>
        /// The cmi5 course IRIs; an empty one falls back to the xAPI activity id.
        /// </summary>
        public ICourseIds Cmi5CourseIris => cmi5CourseIris ?? (cmi5CourseIris = new CourseIds(this, XApiActivityIds, Properties, PropCmi5CourseIri, PropVariantCmi5CourseIris, id => id));

        /// <summary>
        /// The cmi5 assignable unit IRIs; an empty one falls back to the course IRI.
        /// </summary>
        public ICourseIds Cmi5AssignableUnitIris => cmi5AssignableUnitIris ?? (cmi5AssignableUnitIris = new CourseIds(this, Cmi5CourseIris, Properties, PropCmi5AssignableUnitIri, PropVariantCmi5AssignableUnitIris, id => id));

        ICourseIds IProjectMetadata.Id => CourseIds;

        public bool SingleLanguageOutput
        {
            get => Properties.GetBool(PropSingleLanguageOutput, false);
            set => Properties.SetBool(PropSingleLanguageOutput, value);
        }

        #endregion

        #region Translation settings

        public string LastWordExportFileName
        {
            get => Properties.GetString(PropTranslationLastWordExportFileName, string.Empty);
            set => Properties.SetString(PropTranslationLastWordExportFileName, value);
        }

        public string LastXliffExportFileName
        {
            get => Properties.GetString(PropTranslationLastXliffExportFileName, string.Empty);
            set => Properties.SetString(PropTranslationLastXliffExportFileName, value);
        }

        public bool WordIncludeOriginalTextColumn
        {
            get => Properties.GetBool(PropTranslationWordIncludeOriginalTextColumn, false);
            set => Properties.SetBool(PropTranslationWordIncludeOriginalTextColumn, value);
        }

        public bool WordExportSingleTable
        {
            get => Properties.GetBool(PropTranslationWordExportSingleTable, false);
            set => Properties.SetBool(PropTranslationWordExportSingleTable, value);
        }

        public string LastImportFileName
        {
            get => Properties.GetString(PropTranslationLastImportFileName, string.Empty);
            set => Properties.SetString(PropTranslationLastImportFileName, value);
        }

        public TranslationType LastImportTranslationType
        {
            get => (TranslationType)Properties.GetInteger(PropTranslationLastImportType, 0);
            set => Properties.SetInteger(PropTranslationLastImportType, (int)value);
        }

        public bool IsTranslated
        {
            get => Properties.GetBool(PropIsTranslated, false);
            set => Properties.SetBool(PropIsTranslated, value);
        }

        public string TranslationTargetLanguageCode
        {
            get => Properties.GetString(PropTranslationTargetLanguageCode, string.Empty);
            set => Properties.SetString(PropTranslationTargetLanguageCode, value);
        }

        /// <summary>
        /// Stored under its name, so an unknown name reads as Unknown.
        /// </summary>
        public TranslationMethod TranslationMethod
        {
            get => TranslationMethodParser.Parse(Properties.GetString(PropTranslationMethod, string.Empty), TranslationMethod.Unknown);
            set => Properties.SetString(PropTranslationMethod, value.ToString());
        }

        public string TranslationVersion
        {
            get => Properties.GetString(PropTranslationVersion, string.Empty);
            set => Properties.SetString(PropTranslationVersion, value);
        }

        public DateTime FirstExport
        {
            get => Properties.GetDateTime(PropFirstExport, DateTime.MinValue);
            set => Properties.SetDateTime(PropFirstExport, value);
        }

        public DateTime LastExport
        {
            get => Properties.GetDateTime(PropLastExport, DateTime.MinValue);
            set => Properties.SetDateTime(PropLastExport, value);
        }

        public DateTime OneClickTranslationStarted
        {
            get => Properties.GetDateTime(PropOneClickTranslationStarted, DateTime.MinValue);
            set => Properties.SetDateTime(PropOneClickTranslationStarted, value);
        }

        public bool AreTranslationSourceCheckSumsCalculated
        {
            get => Properties.GetBool(PropTranslationSourceCheckSumsCalculated, false);
            set => Properties.SetBool(PropTranslationSourceCheckSumsCalculated, value);
        }

        public DateTime LocalizationCsatLastSubmitted
        {
            get => Properties.GetDateTime(PropLocalizationCsatLastSubmitted, DateTime.MinValue);
            set => Properties.SetDateTime(PropLocalizationCsatLastSubmitted, value);
        }

        public DateTime LocalizationCsatLastSkipped
        {
            get => Properties.GetDateTime(PropLocalizationCsatLastSkipped, DateTime.MinValue);
            set => Properties.SetDateTime(PropLocalizationCsatLastSkipped, value);
        }

        public int LocalizationCsatSkipCount
        {
            get => Properties.GetInteger(PropLocalizationCsatSkipCount, 0);
            set => Properties.SetInteger(PropLocalizationCsatSkipCount, value);
        }

        public bool LocalizationTranslateTtsAudio
        {
            get => Properties.GetBool(PropLocalizationTranslateTtsAudio, false);
            set => Properties.SetBool(PropLocalizationTranslateTtsAudio, value);
        }

        public bool LocalizationTranslateVideoAudio
        {
            get => Properties.GetBool(PropLocalizationTranslateVideoAudio, false);
            set => Properties.SetBool(PropLocalizationTranslateVideoAudio, value);
        }

        #endregion

        #region AI settings

        public string AiImageSize
        {
            get => Properties.GetString(PropAiImageSize, string.Empty);
            set => Properties.SetString(PropAiImageSize, value);
        }

        public string AiImageStyle
        {
            get => Properties.GetString(PropAiImageStyle, string.Empty);
            set => Properties.SetString(PropAiImageStyle, value);
        }

        public string AiImageStyleCustomPrompt
        {
            get => Properties.GetString(PropAiImageStyleCustomPrompt, string.Empty);
            set => Properties.SetString(PropAiImageStyleCustomPrompt, value);
        }

        public bool ProjectOpenAiCaptionsGenerated
        {
            get => Properties.GetBool(PropProjectOpenAiCaptionsGenerated, false);
            set => Properties.SetBool(PropProjectOpenAiCaptionsGenerated, value);
        }

        #endregion

        #region Collections and state

        public IScenes Scenes => scenes ?? (scenes = CreateScenesInstance());

        public IVariables Variables => variables ?? (variables = CreateVariablesInstance());

        public IPlayersFactory PlayersFactory => playersfactory ?? (playersfactory = CreatePlayersFactory());

        /// <summary>
        /// Drops the players factory, so the next use builds it again (after the player set changed).
        /// </summary>
        public void ForcePlayersFactoryReload()
        {
            playersfactory = null;
        }

        public ITableOfContents TableOfContents => toc ?? (toc = CreateTableOfContentsInstance());

        /// <summary>The player's table of contents of a project of this kind.</summary>
        protected virtual ITableOfContents CreateTableOfContentsInstance() => new Publish.Player.Toc.Model.TableOfContents(this);

        public BackgroundAudio.BackgroundAudio BackgroundAudio => backgroundAudio ?? (backgroundAudio = new BackgroundAudio.BackgroundAudio());

        public CharacterNameMap CharacterNameMap => characterNameMap ?? (characterNameMap = new CharacterNameMap());

        /// <summary>
        /// The publish setting read from the project's publish settings (global compression).
        /// </summary>
        public PublishSetting PublishSetting => publishsetting ??= PublishSetting.FromXml(PublishSettings, "global_");

        public string PreviewFolder => previewfolder;

        public bool UseNewAutofitDefaults
        {
            get => useNewAutofitDefaults;
            private set => useNewAutofitDefaults = value;
        }

        public bool UseNewFontScaling
        {
            get => useNewFontScaling;
            private set => useNewFontScaling = value;
        }

        public bool AutofitUpgradable
        {
            get => autofitUpgradable;
            private set => autofitUpgradable = value;
        }

        public bool ReviewItemLinkingUpgraded => reviewItemLinkingUpgraded;

        public IVoice DefaultVoice
        {
            get => defaultVoice;
            set
            {
                if (defaultVoice == value) return;
                defaultVoice = value;
                MakeDirty(false);
            }
        }

        public bool DefaultGenerateCaptions
        {
            get => defaultGenerateCaptions;
            set
            {
                if (defaultGenerateCaptions == value) return;
                defaultGenerateCaptions = value;
                MakeDirty(false);
            }
        }

        public GlossaryMeta GlossaryMeta
        {
            get => glossaryMeta;
            set => glossaryMeta = value;
        }

        public Guid StateGuid
        {
            get => stateguid;
            set => stateguid = value;
        }

        public string ReviewProjectId => LocalizationProjectId == Guid.Empty ? null : LocalizationProjectId.ToString();

        public Dictionary<string, List<string>> TranslationMemoryReportIds => translationMemoryReportIds;

        /// <summary>
        /// Adds a translation memory report id for a language, or replaces that language's ids.
        /// </summary>
        public void SetTranslationMemoryReportId(string languageCode, string translationMemoryReportId, bool append)
        {
            if (!append || !translationMemoryReportIds.TryGetValue(languageCode, out var ids))
            {
                ids = new List<string>();
                translationMemoryReportIds[languageCode] = ids;
            }

            if (!ids.Contains(translationMemoryReportId))
            {
                ids.Add(translationMemoryReportId);
            }

            MakeDirty(false);
        }

        public Guid? GetReachProjectIdForLanguage(ILanguage language)
        {
            return reachProjectIds.TryGetValue(language, out var id) ? id : null;
        }

        public void SetReachProjectIdForLanguage(ILanguage language, Guid projectId)
        {
            reachProjectIds[language] = projectId;
            MakeDirty(false);
        }

        public IReadOnlyCollection<string> LinkedReviewItems => linkedReviewItems.AsReadOnly();

        public void LinkReviewItem(string reviewItemId)
        {
            if (linkedReviewItems.Contains(reviewItemId)) return;
            linkedReviewItems.Add(reviewItemId);
            MakeDirty(false);
            Zaldaren.ApplicationDispatcher.Messages.Dispatch(new Messages.LinkedReviewItemsChanged(this));
        }

        public void UnlinkReviewItem(string reviewItemId)
        {
            if (linkedReviewItems.Remove(reviewItemId))
            {
                MakeDirty(false);
                Zaldaren.ApplicationDispatcher.Messages.Dispatch(new Messages.LinkedReviewItemsChanged(this));
            }
        }

        public RenderingEngineType RenderingEngineType
        {
            get => renderingEngineType;
            set
            {
                if (renderingEngineType == value) return;
                renderingEngineType = value;
                MakeDirty(false);
            }
        }

        /// <summary>
        /// The rendering engine the project was made or loaded with; set without marking it dirty.
        /// </summary>
        protected RenderingEngineType LoadedRenderingEngineType
        {
            get => renderingEngineType;
            set => renderingEngineType = value;
        }

        #endregion

        #region Slide view history

        public LinkedListNode<ISlideBase> SlideViewCurrentNode => slideViewCurrentNode;

        public bool CanNavigateBack => slideViewCurrentNode?.Previous != null;

        public bool CanNavigateForward => slideViewCurrentNode?.Next != null;

        /// <summary>
        /// Shows the slide of a history node without recording it again.
        /// </summary>
        public void NavigateTo(LinkedListNode<ISlideBase> node)
        {
            if (node == null || node.List != slideViewHistory) return;

            navigating = true;
            try
            {
                slideViewCurrentNode = node;
                SetShapeContainer((IShapeContainer)node.Value, false);
            }
            finally
            {
                navigating = false;
            }
        }

        /// <summary>
        /// Records a slide shown in the slide view, as a browser records a page: the entries after
        /// the current one are dropped and the slide becomes the current entry. Nothing is recorded
        /// while moving through the history, or when the slide is the current entry already.
        /// </summary>
        private void AddNavigationItem(ISlideBase slideBase)
        {
            if (navigating || slideBase == null || ReferenceEquals(slideViewCurrentNode?.Value, slideBase))
            {
                return;
            }
            while (slideViewCurrentNode != null && slideViewCurrentNode.Next != null)
            {
                slideViewHistory.Remove(slideViewCurrentNode.Next);
            }
            slideViewCurrentNode = slideViewCurrentNode == null
                ? slideViewHistory.AddLast(slideBase)
                : slideViewHistory.AddAfter(slideViewCurrentNode, slideBase);
        }

        public void NavigateBack() => NavigateTo(slideViewCurrentNode?.Previous);

        public void NavigateForward() => NavigateTo(slideViewCurrentNode?.Next);

        #endregion

        #region Spelling

        public void IgnoreWord(string word)
        {
            (wordsToIgnoreList ?? (wordsToIgnoreList = new List<string>())).Add(word);
            MakeDirty(false);
        }

        public void IgnoreRepeatedWord(string word) => IgnoreWord(word);

        public bool ShouldIgnoreWord(string word) => wordsToIgnoreList?.Contains(word) == true;

        public bool ShouldIgnoreRepeatedWord(string word) => ShouldIgnoreWord(word);

        #endregion

        #region Events

        public event EventHandler Disposing;

        public event EventHandler<EventArgs> ProjectSizeChanged
        {
            add { Events.AddHandler(EventProjectSizeChanged, value); }
            remove { Events.RemoveHandler(EventProjectSizeChanged, value); }
        }

        public event EventHandler Saving
        {
            add { Events.AddHandler(EventSaving, value); }
            remove { Events.RemoveHandler(EventSaving, value); }
        }

        public event EventHandler Saved
        {
            add { Events.AddHandler(EventSaved, value); }
            remove { Events.RemoveHandler(EventSaved, value); }
        }

        public event EventHandler TitleChanged
        {
            add { Events.AddHandler(EventTitleChanged, value); }
            remove { Events.RemoveHandler(EventTitleChanged, value); }
        }

        public void NotifyTitleChanged()
        {
            (Events[EventTitleChanged] as EventHandler)?.Invoke(this, EventArgs.Empty);
            File?.NotifyTitleChanged();
        }

        public void NotifySaving()
        {
            (Events[EventSaving] as EventHandler)?.Invoke(this, EventArgs.Empty);
        }

        public void NotifySaved()
        {
            (Events[EventSaved] as EventHandler)?.Invoke(this, EventArgs.Empty);
        }

        protected void NotifyProjectSizeChanged()
        {
            (Events[EventProjectSizeChanged] as EventHandler<EventArgs>)?.Invoke(this, EventArgs.Empty);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && !IsDisposed)
            {
                Disposing?.Invoke(this, EventArgs.Empty);
            }

            base.Dispose(disposing);
        }

        #endregion
    }
}
