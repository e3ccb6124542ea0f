using Zaldaren.Capture.Recording;
using Zaldaren.Design.Triggers;
using ElbeLia.SubFrame;
using System;

namespace ElbeLia.Slides
{
    /// <summary>
    /// Represents an interface for an action slide in Zaldaren Storyline.
    /// </summary>
    public interface IActionSlide : IStorylineRecordingSlide
    {
        /// <summary>
        /// The show and don't-show triggers are nullable, so either may be absent until
        /// UpdateShowAnimationTriggers sets them.
        /// </summary>
        ITriggerBase? ShowAnimationTrigger { get; set; }
        /// <summary>
        /// UpdateShowAnimationTriggers is expected to keep this trigger and ShowAnimationTrigger
        /// consistent with a single flag.
        /// </summary>
        ITriggerBase? DontShowAnimationTrigger { get; set; }
        
        /// <summary>
        /// Gets or sets the GUID of the hotspot for the Try again layer. Used for TryAgainLayer triggers.
        /// </summary>
        Guid TryHotspotGuid { get; set; }

        /// <summary>
        /// Gets the action subframe associated with the slide.
        /// </summary>
        IActionSubFrameShape ActionSubFrame { get; }

        /// <summary>
        /// Updates the show animation triggers based on the specified boolean value.
        /// </summary>
        /// <param name="showAnimation">A boolean value indicating whether to show the animation.</param>
        void UpdateShowAnimationTriggers(bool showAnimation);

        /// <summary>
        /// Updates the action subframe of the slide.
        /// </summary>
        void UpdateActionSubFrame();

        /// <summary>
        /// Reacts to the action fine-tuning update of the previous slide.
        /// </summary>
        /// <param name="editor">The IFlashbackEditor instance.</param>
        /// <param name="previousRecordingSlide">The previous recording slide.</param>
        void ReactToPreviousSlidesActionFineTuningUpdate(IFlashbackEditor editor, IStorylineRecordingSlide previousRecordingSlide);
    }
}
