using Zaldaren.Windows.Forms;
using ElbeLia.Quiz;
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
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;
using ElbeLia.Slides;
using Zaldaren.Design;
using Zaldaren.Design.Publish;

namespace ElbeLia.Forms.FormView.GridListTranslators
{
	/// <summary>
	/// Story view for quiz setup. Each scene becomes a quizzing group bound to the same quiz.
	/// </summary>
	public class GridListStoryQuizzingTranslator : GridListStoryTranslator
	{
		protected IQuiz quiz;

		public GridListStoryQuizzingTranslator(IScenes scenes, IQuiz quiz) : base(scenes)
		{
            this.quiz = quiz;
        }

        /// <summary>
        /// Bound to this translator's quiz, so every row across all scenes edits the same quiz.
        /// </summary>
        protected override IGridListGroup CreateSceneGroup(IScene scene)
        {
            return new GridListSceneQuizzingTranslator(scene, quiz);
        }

		/// <summary>
		/// Groups are cast to GridListSceneQuizzingTranslator, so CreateSceneGroup overrides must
		/// return that type or a subtype.
		/// </summary>
		public virtual void SaveData()
		{
            foreach (GridListSceneQuizzingTranslator igt in GridListGroups)
            {
                igt.SaveData();
            }
        }
	}
}
