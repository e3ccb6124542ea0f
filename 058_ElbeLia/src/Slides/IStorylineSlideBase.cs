using Enums = Zaldaren.Enums;
using Zaldaren.Design;
using Zaldaren.Enums;
using ElbeLia.Quiz;
using ElbeLia.UI.Interaction.FormView;
using ElbeLia.UI.Quiz;
using System;
using System.Collections.Generic;

namespace ElbeLia.Slides
{
    /// <summary>
    /// Represents the base interface for a Storyline slide.
    /// </summary>
    public interface IStorylineSlideBase : ISlide
    {
        /// <summary>
        /// Gets the story associated with this slide.
        /// </summary>
        IStory Story { get; }

        /// <summary>
        /// Gets or sets a value indicating whether the slide should be included in slide counts.
        /// </summary>
        bool IncludeInSlideCounts { get; set; }

        /// <summary>
        /// Gets or sets the advance mode of the slide.
        /// </summary>
        AdvanceMode AdvanceMode { get; set; }

        /// <summary>
        /// Link type is taken from the fully qualified Enums namespace, which keeps it apart from
        /// any same-named type brought in by the using directives.
        /// </summary>
        Enums.GridListItemLinkType LinkType { get; set; }

        /// <summary>
        /// Gets a value indicating whether the slide has a timer enabled.
        /// </summary>
        bool TimerEnabled { get; }

        /// <summary>
        /// Gets a value indicating whether the slide has any SCORABLE interaction.
        /// </summary>
        bool HasInteraction { get; }

        /// <summary>
        /// Gets a value indicating whether the slide should show in review mode.
        /// </summary>
        bool ShowInReview { get; }

        /// <summary>
        /// Gets or sets the ID of the content library template associated with this slide.
        /// </summary>
        string? ContentLibraryTemplateId { get; set; }

        /// <summary>
        /// Gets the interaction associated with this slide.
        /// </summary>
        Shapes.IInteractionBaseShape GetInteraction();

        /// <summary>
        /// Gets the question bank slides associated with this slide.
        /// </summary>
        /// <returns>A list of question bank slides.</returns>
        IList<IQuestionBankSlide> GetAssociatedQuestionBankSlides();

        /// <summary>
        /// Occurs when the name of the slide changes.
        /// </summary>
        event EventHandler? OnSlideNameChange;
    }
}
