using Zaldaren.DesignProperties;
using Zaldaren.Dialogs;
using Zaldaren.FileProperties;
using Zaldaren.FileProperties.AssetLibrary;
using Zaldaren.FileProperties.AssetLibraryProperties;
using Zaldaren.FileProperties.CourseProperties;
using Zaldaren.FileProperties.DevelopmentProperties;
using Zaldaren.FileProperties.ProjectProperties;
using Zaldaren.FileProperties.ProjectProperties.OptionsProperties;
using Zaldaren.FileProperties.ProjectProperties.TimelineProperties;
using Zaldaren.FileProperties.PublishLocationProperties;
using Zaldaren.Lms;
using Zaldaren.Properties;
using ElbeLia.Assets;
using ElbeLia.DialogProperties;
using ElbeLia.DialogProperties.FeedbackProperties;
using ElbeLia.DialogProperties.FeedbackProperties.ResultsProperties;
using ElbeLia.DialogProperties.InputInteractionProperties;
using ElbeLia.DialogProperties.QuizProperties;
using ElbeLia.DialogProperties.RawHtmlProperties;
using ElbeLia.DialogProperties.TimelineProperties;
using ElbeLia.FileProperties;
using ElbeLia.FileProperties.BrandingProperties;
using ElbeLia.FileProperties.CaptivateProperties;
using ElbeLia.FileProperties.CaptivateProperties.PublishingProperties;
using ElbeLia.FileProperties.ChangeVideoBitrateProperties;
using ElbeLia.FileProperties.CorrectPresentationBackgroundProperties;
using ElbeLia.FileProperties.DevelopmentProperties;
using ElbeLia.FileProperties.GoogleAnalyticsProperties;
using ElbeLia.FileProperties.GoogleTagManager;
using ElbeLia.FileProperties.GoogleTagManager.Properties;
using ElbeLia.FileProperties.ImproveScormCommunication;
using ElbeLia.FileProperties.NativePublishingProperties;
using ElbeLia.FileProperties.NotesProperties;
using ElbeLia.FileProperties.Portable360Properties;
using ElbeLia.FileProperties.PreviewProperties;
using ElbeLia.FileProperties.ProjectProperties;
using ElbeLia.FileProperties.PublishFilesProperties;
using ElbeLia.FileProperties.PublishingMetadataProperties;
using ElbeLia.FileProperties.PurgeImageProperty;
using ElbeLia.FileProperties.SlideNotesBackgroundColorProperties;
using ElbeLia.FileProperties.TrackingProperties;
using ElbeLia.FormProperties;
using ElbeLia.FormProperties.ColorPickerForms;
using ElbeLia.Forms;
using ElbeLia.Forms.FormView.GridListTranslators;
using ElbeLia.Quiz;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;
using ElbeLia.Slides;
using System.Windows.Forms;
using Zaldaren.Windows.Forms;
using Zaldaren.Design;
using Zaldaren.Design.Publish;

namespace ElbeLia.Forms.FormView.GridListTranslators
{
    /// <summary>
    /// Scene group for quiz setup. Rows are question slides and question bank slides, each bound to
    /// one quiz.
    /// </summary>
    public class GridListSceneQuizzingTranslator : GridListSceneTranslator
    {
        protected IQuiz quiz;

        public GridListSceneQuizzingTranslator(IScene scene, IQuiz quiz) : base(scene)
        {
            this.quiz = quiz;
        }

        /// <summary>
        /// Always reports false, whatever is assigned. The setter forwards to the base setter,
        /// which stores nothing.
        /// </summary>
        public override bool Randomize
        {
            get
            {
                return false;
            }

            set
            {
                base.Randomize = value;
            }
        }

        /// <summary>
        /// Rows are cast to GridListSlideQuizzingTranslator, so they must come from
        /// CreateSlideItem. The empty-item placeholder is never set by these constructors.
        /// </summary>
        public virtual void SaveData()
        {
            foreach (GridListSlideQuizzingTranslator gst in GridListItems)
            {
                gst.SaveData();
            }
        }

        protected override IGridListItem CreateSlideItem(ISlide slide)
        {
            return new GridListSlideQuizzingTranslator(slide, quiz);
        }

        /// <summary>
        /// A slide is kept if it has an interaction that is not a results interaction, or if it is
        /// a question bank slide. Slides that are not storyline slides are always left out.
        /// </summary>
        protected override bool ShouldIncludeSlide(ISlide slide)
        {
            if (slide is IStorylineSlideBase sb)
            {
                IInteractionBaseShape ibs = sb.GetInteraction();
                return (ibs != null && !(ibs is IResultsInteraction)) || sb is IQuestionBankSlide;
            }

            return false;
        }
    }
}
