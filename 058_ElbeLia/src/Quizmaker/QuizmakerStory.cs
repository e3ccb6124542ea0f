/*
 * Quizmaker's project model. It hides question draw scenes from thumbnails and routes thumbnail
 * choice, slide lookup, table of contents and slide counts through the quiz manager's question
 * banks. It reports video encoding and slide start time changes as unsupported. Publishing is
 * cancelled unless some bank holds a slide. Before content is built, recordings are refreshed and
 * quizzes synced, and quiz variables are added afterward. A handler attached on load fills the
 * table of contents from GetToc each time it is generated.
 */
#region

using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Bridgewater.Frame;
using Zaldaren.Bridgewater.Player;
using Zaldaren.Collections;
using Zaldaren.Design;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Publish.Player.Toc.Model;
using Zaldaren.Model.Player;
using Zaldaren.Player;
using Zaldaren.Resources.Properties;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Quiz;
using ElbeLia.Quizmaker.Project;
using ElbeLia.Quizmaker.Toc;

#endregion

namespace ElbeLia.Quizmaker
{
    [System.Serializable]
    public sealed class QuizmakerStory : Story
    {
        public const string QuizAdvanceModeWarningShown = "QuizAdvanceModeWarningShown";

        public override XName XName => "quizmakerstory";

        protected override string MonikerSingular => global::Zaldaren.Resources.Properties.Resources.Question;

        protected override string MonikerPlural => global::Zaldaren.Resources.Properties.Resources.Questions;

        protected override IReadOnlyList<IScene> GetThumbnailScenes()
        {
            // Leaves question draw scenes out of the thumbnail candidates and copies the rest into
            // a new list.
            return base.GetThumbnailScenes()
                .Where(scene => !(scene is IQuestionDrawScene))
                .ToList();
        }

        protected internal override ISlide ThumbnailSlide
        {
            get
            {
                var slide = base.ThumbnailSlide;

                // A question bank slide has no content of its own to show, so a real question is
                // used instead.
                if (slide is IQuestionBankSlide)
                {
                    // this is a question bank scene. 
                    // Look for the first question in the question bank scenes
                    foreach (var questionBankSlide in QuizManager.QuestionBanks)
                    {
                        // Returns the first slide of the first bank that has any; empty banks are
                        // passed over.
                        foreach (var questionSlide in questionBankSlide.Slides)
                        {
                            return questionSlide;
                        }
                    }

                    // With no bank question at all, the first ordinary slide in scene order is
                    // used. If every slide is a bank slide, the base choice stands.
                    foreach (var scene in Scenes)
                    {
                        foreach (var nonQuestionBankSlide in scene.Slides)
                        {
                            if (!(nonQuestionBankSlide is IQuestionBankSlide))
                            {
                                return nonQuestionBankSlide;
                            }
                        }
                    }

                    return slide;
                }

                return slide;
            }
        }

        public override bool Supports(ProjectFeature feature)
        {
            var able = base.Supports(feature);

            // These two features are reported unsupported whatever the base says; every other
            // feature keeps the base answer.
            if (feature == ProjectFeature.VideoEncoding)
            {
                able = false;
            }
            else if (feature == ProjectFeature.ChangeSlideStartTime)
            {
                able = false;
            }

            return able;
        }

        public override void OnPublish(CancelPublishEventArgs e)
        {
            // Publishing goes ahead only if at least one bank has a slide. Banks of 0, 0 and 2
            // slides let it continue, but all empty banks stop it.
            e.Cancel = !QuizManager.QuestionBanks.Any(questionBank => questionBank.Slides.Count > 0);
        }

        public QuizmakerStory(QuizFile quizFile, global::System.Guid? projectGuid = null) : base(quizFile, projectGuid)
        {
        }

        public QuizmakerStory(XElement xelement, IXContext context) : base(xelement, context)
        {
        }

        private QuizmakerStory(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        protected override IScenes CreateScenesInstance()
        {
            return new QuizmakerScenes(this);
        }

        public override bwContent GetContentObject(IPlayerService service, IPlayerContent publishContent)
        {
            // Recordings are refreshed and quizzes synced before the base builds the content, and
            // quiz variables are added to the finished content object afterward.
            UpdateRecordingAssets(service, false);
            QuizManager.SyncUpQuizzes();
            var bwobject = base.GetContentObject(service, publishContent);
            QuizManager.AddVariables(bwobject);
            return bwobject;
        }

        protected override IPlayersFactory CreatePlayersFactory()
        {
            return Zaldaren.Design.ProjectFile.ProjectRules.CreatePlayersFactory(this);
        }

        protected override ITableOfContents CreateTableOfContentsInstance()
        {
            return new QuizmakerTableOfContents(this);
        }

        protected override void OnLoaded(Zaldaren.Windows.Forms.FileEventArgs e)
        {
            base.OnLoaded(e);

            // Subscribed after the base load, so every table of contents generation is passed to
            // GetToc.
            TableOfContents.TocGenerating += TableOfContentsOnTocGenerating;
        }

        public override ISlide FindSlideFromGuid(global::System.Guid slideGuid)
        {
            var foundSlide = base.FindSlideFromGuid(slideGuid);

            // allow cross scene branching to work for question banks
            if (foundSlide == null)
            {
                // Bank slides are not found by the base lookup, so the banks are searched by guid
                // as a fallback.
                foreach (var scene in QuizManager.QuestionBanks)
                {
                    foreach (var slide in scene.Slides)
                    {
                        if (slide.Guid == slideGuid)
                        {
                            if (((IQuestionBankScene)scene).Randomize)
                            {
                                // this means user expects questions randomly with each play so
                                // we can't jump to cross scene question. This is selected for
                                // different scenes, this not the case when they are inside the same scene
                                return null;
                            }

                            return slide;
                        }
                    }
                }
            }

            return foundSlide;
        }

        /// <summary>
        /// Counts the questions across all banks, so banks of 5 and 3 slides give 8; slides outside
        /// banks are not counted.
        /// </summary>
        protected override int MetaViewSlidesCount => QuizManager.QuestionBanks.Sum(s => s.Slides.Count);

        private void TableOfContentsOnTocGenerating(object sender, TocGeneratingEventArgs e)
        {
            e.Delegate(GetToc());
        }

        /// <summary>
        /// Lists the questions of each bank slide in scene order. The loop covers every scene,
        /// including the last.
        /// </summary>
        public IEnumerable<IBranchItem> GetToc()
        {
            var items = new List<IBranchItem>();

            var scenes = Scenes.AsReadOnly();

            for (var i = 0; i < scenes.Count; i++)
            {
                foreach (var slide in scenes[i].Slides)
                {
                    if (slide is IQuestionBankSlide qq)
                    {
                        foreach (var s in qq.GetQuestionBankScene().Slides)
                        {
                            // Each bank's slides are added in bank order, and the as cast adds
                            // null for any slide that is not an IBranchItem.
                            items.Add(s as IBranchItem);
                        }
                    }
                }
            }

            return items;
        }

        public override string AutomationDescription
        {
            get
            {
                var questionCount = QuizManager.SlideCount;
                // A count of one takes the singular word, and every other count, including zero,
                // takes the plural.
                var questionStr = questionCount == 1 ? ElbeLia.Properties.CaptureResources.Resources.Question : ElbeLia.Properties.CaptureResources.Resources.Questions;

                return string.Format(ElbeLia.Properties.CaptureResources.Resources.AutomationQuizDescription, questionCount,
                    questionStr);
            }
        }

        /// <summary>
        /// Includes UniqueKey, so each story gets its own last-viewed variable name.
        /// </summary>
        public override string LastViewedVariable => "LastSlideViewed_" + UniqueKey;

        public override IPlayerOutline Outline => new QuizmakerOutline(this);
    }
}
