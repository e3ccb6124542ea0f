/*
 * Builds a snapshot of the editor for AI import. It records which main view is open, refined for
 * slide views by the current slide's AI input type. It also records the project guid, the current
 * slide, the selected slides, the subset of those that are non-plain AI inputs, the selected
 * scenes, and whether a single picture is selected. The selection flags read the current slide's
 * selected shapes on every access and cache nothing.
 */
using System;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Ai;
using Zaldaren.Design.Shapes;
using Zaldaren.Enums;
using ElbeLia.AI.Utils;
using Zaldaren.Windows.Forms.Forms;

namespace ElbeLia.Ai.ContentGeneration
{
    public class StorylineStateProvider
    {
        private readonly IProjectProvider projectProvider;
        private readonly ISelectedSlidesProvider selectedSlidesProvider;
        private readonly ISelectedScenesProvider selectedScenesProvider;

        /// <summary>
        /// When there is no current slide or no selection, SelectedShape is null and
        /// IsShapeSelected is false, because a null count never equals 1.
        /// </summary>
        private IShape? SelectedShape => ProjectProvider.CurrentSlideBase?.SelectedShapes?.FirstOrDefault();
        /// <summary>
        /// Exactly one shape must be selected, so with two or more shapes every Is*Selected flag is
        /// false, even if the first shape is a picture.
        /// </summary>
        private bool IsShapeSelected => ProjectProvider.CurrentSlideBase?.SelectedShapes?.Count == 1;

        public bool IsPictureSelected => IsShapeSelected && SelectedShape is IPictureShape;

        /// <summary>
        /// The pattern matches only when the shape is an IAiSound and its SoundType is also the
        /// required kind.
        /// </summary>
        public bool IsTtsSelected => IsShapeSelected && SelectedShape is IAiSound { SoundType: AiSoundType.TextToSpeech };
        public bool IsSfxSelected => IsShapeSelected && SelectedShape is IAiSound { SoundType: AiSoundType.SoundEffects };

        public StorylineStateProvider(IProjectProvider projectProvider, ISelectedSlidesProvider selectedSlidesProvider, ISelectedScenesProvider selectedScenesProvider)
        {
            this.projectProvider = projectProvider;
            this.selectedSlidesProvider = selectedSlidesProvider;
            this.selectedScenesProvider = selectedScenesProvider;
        }

        public StorylineStateData GetStorylineState()
        {
            // Slide and Sub1 views both resolve through GetSlideViewType, and any unlisted view
            // gives an empty string.
            string mainView = MainFormBase.CurrentView switch
            {
                MainFormView.Project => "Project",
                MainFormView.QuestionBank => "QuestionBank",
                MainFormView.Slide => GetSlideViewType(),
                MainFormView.Sub1 => GetSlideViewType(),
                _ => string.Empty
            };

            // Without a project the guid is Guid.Empty. The AI-input list keeps only selected
            // slides whose input type is something other than plain Slide.
            return new StorylineStateData(mainView,
                projectProvider.Project?.Guid ?? Guid.Empty,
                projectProvider.CurrentSlide,
                selectedSlidesProvider.SelectedSlides.ToList(),
                selectedSlidesProvider.SelectedSlides.OfType<IAiSlideInput>()
                    .Where(s => s.AiSlideInputType != AiSlideInputType.Slide)
                    .Cast<ISlide>()
                    .ToList(),
                selectedScenesProvider.SelectedScenes.ToList(),
                IsPictureSelected);

            // When the current slide is not an IAiSlideInput the switch sees null and falls to
            // "Slide". SlideDraw is reported as "QuestionDraw".
            string GetSlideViewType() => ((projectProvider.CurrentSlide as IAiSlideInput)?.AiSlideInputType)
                                         switch
                                         {
                                             AiSlideInputType.SlideDraw => "QuestionDraw",
                                             AiSlideInputType.MultipleChoiceQuestion => "MultipleChoiceQuestion",
                                             AiSlideInputType.MultipleResponseQuestion => "MultipleResponseQuestion",
                                             AiSlideInputType.Question => "Question",
                                             AiSlideInputType.Results => "Results",
                                             _ => "Slide"
                                         };
        }
    }
}
