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
using ElbeLia.Forms.FormView.GridListTranslators;
using Zaldaren.Design.Publish;

namespace ElbeLia.Forms.FormView.GridListTranslators
{
    /// <summary>
    /// Story view for picking result slides. Each scene becomes a results group for the same quiz.
    /// </summary>
    public sealed class GridListStoryResultsTranslator : GridListStoryQuizzingTranslator
    {
        /// <summary>
        /// Takes the whole story, but only its scenes are passed on. No scene is hidden.
        /// </summary>
        public GridListStoryResultsTranslator(Story story, IQuiz quiz) : base(story.Scenes, quiz)
        {
        }

        protected override IGridListGroup CreateSceneGroup(IScene scene)
        {
            return new GridListResultsSceneTranslator(scene, quiz);
        }

        /// <summary>
        /// Casts each group to GridListResultsSceneTranslator, which matches what CreateSceneGroup
        /// below returns. The base cast would also succeed, but this cast keeps the
        /// results-specific save.
        /// </summary>
        public override void SaveData()
        {
            foreach (GridListResultsSceneTranslator igt in GridListGroups)
            {
                igt.SaveData();
            }
        }
    }
}
