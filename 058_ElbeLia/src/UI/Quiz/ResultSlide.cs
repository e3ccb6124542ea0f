/*
 * Builds view models for picking result slides for a quiz. The scene view model takes a scene's
 * display name. It wraps, as SlideViewModel objects, those storyline slides whose interaction is a
 * results interaction whose quiz differs from the given one. ResultSlideComboItem adapts a slide,
 * or null, to a combo box entry whose value is the slide's Guid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Publish;
using ElbeLia.Slides;
using ElbeLia.UI.Quiz.ResultSlide;

namespace ElbeLia.UI.Quiz
{
    public sealed class ResultSlideSceneViewModel: NotifyPropertyChangedSource
    {
        public List<SlideViewModel> Slides { get; }

        public string Name { get; }

        public ResultSlideSceneViewModel(IScene scene, IQuiz quiz)
        {
            
            Name = scene.DisplayName;

            Slides = scene.Slides
                .OfType<IStorylineSlideBase>()
                .Where(slide =>
                {
                    var resultsInteraction = slide.GetInteraction() as global::ElbeLia.Shapes.Interactions.IResultsInteraction;
                    return resultsInteraction != null && resultsInteraction.GetQuiz() != quiz;
                })

                .Select(slide => new SlideViewModel(slide, quiz))
                .ToList();
        }
    }
}

namespace ElbeLia.UI.Quiz.ResultSlide
{
    internal sealed class ResultSlideComboItem : global::Zaldaren.Windows.Forms.Metro.IMetroComboBoxItem
    {
        public ResultSlideComboItem(ISlide resultSlide)
        {
            // A null slide becomes an entry with Guid.Empty as its value and the resource text as
            // its description.
            if (resultSlide == null)
            {
                SlideGuid = Guid.Empty;
                Description = global::ElbeLia.Properties.CaptureResources.Resources.BNoneB;
            }
            else
            {
                SlideGuid = resultSlide.Guid;
                Description = resultSlide.DisplayName;
            }
        }

        public Guid SlideGuid { get; private set; }

        /// <summary>
        /// Returning Description lets any list that shows items through ToString display the same
        /// text as Description.
        /// </summary>
        public override string ToString()
        {
            return Description;
        }

        public object Value => SlideGuid;

        public string Description { get; private set; }

        public string Warning => string.Empty;

        public bool CanSelect => true;

        public bool IsHeader => false;
        public bool IsEnabled => true;
        public System.Drawing.Image Image => null;
        public System.Drawing.ContentAlignment ImageAlignment => System.Drawing.ContentAlignment.MiddleLeft;
        /// <summary>
        /// Every item is a selectable, enabled, non-header row of fixed height 24 with no image or
        /// warning text.
        /// </summary>
        public int ItemHeight => 24;
    }
}
