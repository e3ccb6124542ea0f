using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Bridgewater.Meta;
using Zaldaren.Design;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Publish.Player.Toc.Model;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.Package;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Translation;
using ElbeLia.Capture.Interfaces;
using ElbeLia.Capture.Recording;
using ElbeLia.SlideNumbers;
using IQuizManager = ElbeLia.IQuizManager;
using ILanguage = Zaldaren.Translation.ILanguage;
using IRecordings = Zaldaren.Capture.Recording.IRecordings;
using Recordings = Zaldaren.Capture.Recording.Recordings;

namespace ElbeLia
{
    /// <summary>
    /// The story: the project that the authoring program makes, saves and opens (a quiz is a story
    /// too). Beside what every project holds, it holds the quizzes and question banks, the
    /// recordings its step slides are made from, the editor that reads them and the cursors they
    /// show.
    /// </summary>
    [Serializable]
    public class Story : Project, IStory, IPlayerLastViewedVariable, Zaldaren.Capture.ICaptureProject, IFontSourceProvider
    {
        private readonly Dictionary<RecordingMode, ITrainingSettings> trainingSettings = new Dictionary<RecordingMode, ITrainingSettings>();
        private IQuizManager quizManager;
        private IRecordings recordings = new Recordings();
        private CursorContext cursorContext;
        private IScenes readScenes;
        [NonSerialized]
        private RecordingEditor recordingEditor;
        private SlideNumberProvider slideNumberProvider;
        private static readonly PropertyStore.Descriptor PropSlideNumbersMode = PropertyStore.CreateDescriptor(LastPropertyId + 1);

        public Story(StoryFile storyFile, Guid? projectGuid = null) : base(storyFile, projectGuid)
        {
        }

        /// <summary>The fonts of the whole story (slides, masters, notes, themes), to list and replace them.</summary>
        public IFontSource FontSource => new FontSources.StoryFontSource(this, UndoManager);

        /// <summary>
        /// A copy of the LMS tracking data kept in the publish settings ("lms" node), or new data for
        /// this story when the settings hold none; editing it leaves the settings as they are.
        /// </summary>
        public ILmsData CreateLmsDataSnapshot()
        {
            var lms = string.IsNullOrEmpty(PublishSettings) ? null : XDocument.Parse(PublishSettings).Root?.Element("lms");
            return (lms == null ? null : LmsLrsData.FromXml(this, lms.ToString())) ?? new LmsLrsData(this);
        }

        /// <summary>Puts the LMS tracking data in place of the "lms" node of the publish settings.</summary>
        public void InjectLmsDataIntoPublishSettingsString(ILmsData lmsData)
        {
            var settings = string.IsNullOrEmpty(PublishSettings) ? new XDocument(new XElement("state")) : XDocument.Parse(PublishSettings);
            settings.Root.Element("lms")?.Remove();
            settings.Root.Add(XDocument.Parse(lmsData.ToXml()).Root);
            PublishSettings = settings.ToString();
        }

        public Story(XElement xelement, IXContext context) : base(StoryFile.Reading, (Guid?)xelement.Attribute("id"))
        {
            var sceneList = xelement.Element("sceneLst");
            if (sceneList != null)
            {
                readScenes = new StorylineScenes(sceneList, context) { Project = this };
            }
            var mediaList = xelement.Element("mediaLst");
            if (mediaList != null)
            {
                assets = new Assets(this, mediaList, context);
            }
            var quizManagerElement = xelement.Element("quizMgr");
            if (quizManagerElement != null)
            {
                quizManager = new Quiz.QuizManager(quizManagerElement, context);
            }
            var recordingsElement = xelement.Element("recLst");
            if (recordingsElement != null)
            {
                recordings = new Recordings(recordingsElement, context);
            }
            ReadPackageParts(xelement, context);
        }

        protected Story(SerializationInfo info, StreamingContext context) : base(StoryFile.CurrentFile, null)
        {
        }

        /// <summary>The story file that holds this story.</summary>
        public StoryFile StoryFile => (StoryFile)ProjectFile;

        /// <summary>The quizzes and question banks of the story (read with it, else made on first use).</summary>
        public IQuizManager QuizManager => quizManager ??= new Quiz.QuizManager(this);

        /// <summary>The recordings that the story's step slides were made from.</summary>
        public IRecordings Recordings => recordings;

        /// <summary>
        /// The story is the project the screen recorder records for; it has nothing to prepare
        /// before a recording starts (the recorder of this version does not call this).
        /// </summary>
        void Zaldaren.Capture.ICaptureProject.OnRecordingStarting()
        {
        }

        /// <summary>The one editor through which the story's recordings are read (made on first use).</summary>
        public RecordingEditor RecordingEditor => recordingEditor ??= new RecordingEditor();

        /// <summary>The numbers of the story's slides and scenes (made on first use).</summary>
        public SlideNumberProvider SlideNumberProvider => slideNumberProvider ??= new SlideNumberProvider(this);

        /// <summary>Whether inserted slide numbers count the story's slides or the menu's (stored with the story).</summary>
        public SlideNumbersMode SlideNumbersMode
        {
            get => (SlideNumbersMode)Properties.GetInteger(PropSlideNumbersMode, (int)SlideNumbersMode.None);
            set => Properties.SetInteger(PropSlideNumbersMode, (int)value);
        }

        /// <summary>The mouse cursors that the story's recordings show.</summary>
        public CursorContext CursorContext => cursorContext ??= new CursorContext(this);

        /// <summary>Makes the story's cursor context where it has none, before a recording's slides are made.</summary>
        public void EnsureCursorContext() => cursorContext ??= new CursorContext(this);

        /// <summary>The name of a slide in the program's words, one and many (a quiz says "question").</summary>
        protected virtual string MonikerSingular => global::Zaldaren.Resources.Properties.Resources.Slide;

        protected virtual string MonikerPlural => global::Zaldaren.Resources.Properties.Resources.Slides;

        /// <summary>The player variable that holds the last slide viewed, one for each story.</summary>
        public virtual string LastViewedVariable => "LastSlideViewed_" + UniqueKey;

        /// <summary>The number of slides that the published meta data counts as viewable.</summary>
        protected virtual int MetaViewSlidesCount => Scenes.Sum(scene => scene.Slides.Count);

        /// <summary>
        /// The training settings for slides made from a recording in the given mode (view, try,
        /// test); null when the story holds none for it.
        /// </summary>
        public ITrainingSettings GetTrainingSettings(RecordingMode recordingMode) =>
            trainingSettings.TryGetValue(recordingMode, out var settings) ? settings : null;

        /// <summary>The training settings of view-mode recording slides, as the recording panels edit them.</summary>
        public ITrainingSettings ViewSettings
        {
            get => GetTrainingSettings(RecordingMode.View);
            set => trainingSettings[RecordingMode.View] = value;
        }

        /// <summary>The training settings of try-mode recording slides.</summary>
        public ITrainingSettings TrySettings
        {
            get => GetTrainingSettings(RecordingMode.Try);
            set => trainingSettings[RecordingMode.Try] = value;
        }

        /// <summary>The training settings of test-mode recording slides.</summary>
        public ITrainingSettings TestSettings
        {
            get => GetTrainingSettings(RecordingMode.Test);
            set => trainingSettings[RecordingMode.Test] = value;
        }

        /// <summary>The quiz whose result slide has the given guid; null when none has.</summary>
        public IQuiz GetQuiz(Guid resultSlideGuid) =>
            quizManager?.GetAllQuizzes().FirstOrDefault(quiz => quiz.ResultSlideGuid == resultSlideGuid);

        /// <summary>Whether a scene of the story shows the asset with changes not yet written.</summary>
        public bool AssetIsDirty(Guid assetGuid) => Scenes.Any(scene => scene.AssetIsDirty(assetGuid));

        /// <summary>
        /// Rebuilds the recordings whose assets are dirty, through the recording version manager;
        /// true when any was dirty.
        /// </summary>
        public bool UpdateRecordingAssets(IPlayerService service, bool showProgressUI) =>
            new RecordingVersionManager().UpdateRecordingAssets(this, service, showProgressUI, RecordingEditor, Recordings);

        /// <summary>Has every scene take up the asset's changes.</summary>
        public void UpdateForAsset(Guid assetGuid)
        {
            foreach (var scene in Scenes)
            {
                scene.UpdateForAsset(assetGuid);
            }
        }

        /// <summary>The project's element, with the story's quizzes and question banks and its recordings.</summary>
        protected override XElement CreateXElement(IXWriter writer, XName name)
        {
            var element = base.CreateXElement(writer, name);
            if (quizManager != null)
            {
                element.Add(quizManager.CreateXElement(writer));
            }
            element.Add(recordings.CreateXElement(writer, "recLst"));
            return element;
        }

        /// <summary>The scenes read from the story's file, else new ones.</summary>
        protected override IScenes CreateScenesInstance() => readScenes ?? new StorylineScenes(this);

        protected override IPlayersFactory CreatePlayersFactory() => Zaldaren.Design.ProjectFile.ProjectRules.CreatePlayersFactory(this);

        public override bool CanPublish => Scenes.Any(scene => scene.Slides.Count > 0);

        public override int MaxLMSViewCount => MetaViewSlidesCount;

        public override bool HasFirstLevelAnimations => false;

        public override bool HasSlidesWithNavigationButtons => false;

        public override IList<IPlayerTranscript> Transcripts => GetAllScenes().OfType<Zaldaren.Design.Scene>().SelectMany(scene => scene.Transcripts).ToList();

        public override int GetPublishFlags(PlayerParts parts) => (int)parts;

        /// <summary>The question banks' slides the story's draws take their questions from.</summary>
        public override IPlayerSlideBank GetSlideBank(IPlayerService service) => (IPlayerSlideBank)QuizManager;

        /// <summary>The published meta data: the story's details, quiz data and its slides counted in its own words.</summary>
        public override bwMeta GetMetaObject(IPlayerService service, ILanguage language) =>
            new PlayerMeta().CreateMeta(service, this, this, new SlidesMetadata(MetaViewSlidesCount, MonikerSingular, MonikerPlural), language);

        public override IList<string> GetReviewModeLayoutSlideTypes() => new List<string>();

        public override void RestoreExtraData(Dictionary<object, Guid> extraData, Action<IClipboardProjectDataProvider> updateAssets)
        {
        }

        public override void UpgradeReviewPlaceholders()
        {
        }

        public override void TryUpgradeTranslationSourceCheckSums()
        {
        }

        public override bool CheckForTranslationUpdates(IEnumerable<ILanguage> languages, TranslationItemUpdateProcessor translationItemProcessor = null) => false;

        public override IReadOnlyDictionary<ILanguage, TranslationUpdateCount> CountTranslationUpdates(IEnumerable<ILanguage> languages) =>
            languages.ToDictionary(language => language, _ => new TranslationUpdateCount(0, 0));

        public override IDictionary<string, object> CreatePublishStartAnalyticsProperties() => new Dictionary<string, object>();

        public override IDictionary<string, object> CreatePublishEndAnalyticsProperties() => new Dictionary<string, object>();

        /// <summary>
        /// Recovers the assets whose data the package lost (from their files where these still
        /// stand).
        /// </summary>
        public override void Repair(IPackageErrors errors)
        {
            new StoryRepairer(this, errors).Repair();
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
        }

        public override void OnDeserialization(object sender)
        {
        }

        /// <summary>The ids of the content library templates the story's slides came from, each once.</summary>
        public IEnumerable<string> InUseTemplates => Scenes
            .SelectMany(scene => scene.Slides)
            .OfType<ElbeLia.Slides.IStorylineSlideBase>()
            .Select(slide => slide.ContentLibraryTemplateId)
            .Where(id => !string.IsNullOrEmpty(id))
            .Distinct();
    }
}
