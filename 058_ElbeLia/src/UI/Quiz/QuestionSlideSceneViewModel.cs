/*
 * Lists the slides of one scene that can be picked for a quiz and adds a three-state select-all on
 * top of them. The constructor keeps storyline slides that have a non-results interaction or are
 * question bank slides, wraps each in a SlideViewModel, and listens for IsSelected changes.
 * SelectAll is worked out from those flags on every read, and a non-null write pushes its value to
 * every slide.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Publish;
using ElbeLia.Quiz;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;
using ElbeLia.Slides;

namespace ElbeLia.UI.Quiz
{
    public sealed class QuestionSlideSceneViewModel: NotifyPropertyChangedSource
    {
        public List<SlideViewModel> Slides { get; }
        public string Name { get; }

        public bool? SelectAll
        {
            get
            {
                // All returns true on an empty list, so a scene with no qualifying slides reports
                // true. For example, two of three selected gives null.
                if (Slides.All(slide => slide.IsSelected))
                    return true;
                if (Slides.Any(slide => slide.IsSelected))
                    return null;
                return false;
            }
            set
            {
                // A null (indeterminate) write changes nothing, so a checkbox cycling to its mixed
                // state leaves the slides alone.
                if (value is not null)
                {
                    foreach (SlideViewModel slideViewModel in Slides)
                        slideViewModel.IsSelected = value.Value;
                    NotifyPropertyChanged(nameof(SelectAll));
                }
            }
        }

        public QuestionSlideSceneViewModel(IScene scene, IQuiz quiz)
        {
            Name = scene.DisplayName;

            // qualify slide
           Slides = scene.Slides.OfType<IStorylineSlideBase>()
                .Where(slide =>
                {
                    IInteractionBaseShape interaction = slide.GetInteraction();
                    // A slide qualifies when it has an interaction that is not a results
                    // interaction, or when it is a question bank slide whatever its interaction.
                    return (interaction is not null && interaction is not IResultsInteraction)
                           || slide is IQuestionBankSlide;
                })
                .Select(slide => new SlideViewModel(slide, quiz))
                .ToList();
            foreach (SlideViewModel slide in this.Slides)
            {
                // Forwards each slide's IsSelected change as a SelectAll change, so a bound
                // select-all control follows single-slide toggles.
                slide.PropertyChanged += (sender, e) =>
                {
                    if(e.PropertyName == nameof(slide.IsSelected))
                        NotifyPropertyChanged(nameof(this.SelectAll));
                };
            }
        }
    }
}
